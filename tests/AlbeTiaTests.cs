/*
 * Checks AlbeTia's database layer against the server that StandIn starts. The factory is one
 * shared instance holding mydbconfig.xml's settings. Plain statements change rows that a dataset
 * query reads back, and procedures take string, int and DateTime SqlParameters. Failures come back
 * as SqlException without keeping their pooled connection. All tests share one in-memory database
 * for the run, so each one creates tables under its own names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;
using AlbeTia;
using Xunit;

namespace Tests
{
    public class AlbeTiaTests
    {
        /// <summary>
        /// Touching StandIn here runs its static constructor first, so the server is listening
        /// before any test talks to it.
        /// </summary>
        readonly DBMSabstract db = StandIn.GetDB();

        [Fact]
        public void FactoryKeepsTheSettingsOfMydbconfig()
        {
            DBMSFactory factory = DBMSFactory.GetDbSingleFactory();
            Assert.Same(factory, DBMSFactory.GetDbSingleFactory());
            // Single throws unless the file has exactly one constring element, and the factory's
            // ConString must equal its text.
            Assert.Equal(XDocument.Load("mydbconfig.xml").Descendants("constring").Single().Value, factory.ConString);
            Assert.Equal(DBMSType.MsSqlServer, factory.MyDBType);
        }

        [Fact]
        public void ExecSqlChangesRowsThatExecSqlReturnDataSetReadsBack()
        {
            db.ExecSql("create table staff (name nvarchar(20), post nvarchar(20))");
            db.ExecSql("insert into staff values ('张三', '一科'), ('李四', '二科'), ('王五', '三科')");
            db.ExecSql("update staff set post = '四科' where name = '李四'");
            db.ExecSql("delete from staff where name = '王五'");
            DataTable table = db.ExecSqlReturnDataSet("select name, post from staff order by name").Tables[0];
            // Expected: 王五 is deleted and 李四 is moved to 四科. SQLite sorts text by code point, so
            // 张三 (U+5F20) comes before 李四 (U+674E).
            Assert.Equal(new[] { "张三|一科", "李四|四科" }, table.Rows.Cast<DataRow>().Select(r => r["name"] + "|" + r["post"]));
        }

        [Fact]
        public void ProceduresTakeStringIntAndDateTimeParameters()
        {
            db.ExecSql("create table person (name nvarchar(20), age int, born datetime)");
            db.ExecSql("create procedure add_person @name nvarchar(20), @age int, @born datetime as insert into person values (@name, @age, @born)");
            db.ExecSql("create procedure older_than @age int as select name, born from person where age > @age order by name");
            // Each call inserts one row, which ExecProcedureSql is expected to report as the text
            // 1.
            Assert.Equal("1", db.ExecProcedureSql("add_person", new object[] { new SqlParameter("@name", "Ann"), new SqlParameter("@age", 41), new SqlParameter("@born", new DateTime(1985, 3, 9)) }));
            Assert.Equal("1", db.ExecProcedureSql("add_person", new object[] { new SqlParameter("@name", "Bob"), new SqlParameter("@age", 52), new SqlParameter("@born", new DateTime(1974, 11, 30)) }));
            db.ExecProcedureSql("add_person", new object[] { new SqlParameter("@name", "Cy"), new SqlParameter("@age", 19), new SqlParameter("@born", new DateTime(2007, 1, 2)) });
            // The first argument names the returned table. age > 40 keeps Ann (41) and Bob (52)
            // and drops Cy (19).
            DataTable table = db.ExecProcedureSqlReturnDataSet("older", "older_than", new object[] { new SqlParameter("@age", 40) }).Tables["older"];
            Assert.Equal(new[] { "Ann", "Bob" }, table.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
            // Columns come back as text, so born is parsed; Rows[1] is Bob once sorted by name.
            Assert.Equal(new DateTime(1974, 11, 30), DateTime.Parse((string)table.Rows[1]["born"]));
        }

        [Fact]
        public void ARefusedStatementOrProcedureGivesSqlException()
        {
            Assert.Throws<SqlException>(() => db.ExecSql("insert into no_such_table values (1)"));
            Assert.Throws<SqlException>(() => db.ExecSqlReturnDataSet("select * from no_such_table"));
            Assert.Throws<SqlException>(() => db.ExecProcedureSql("no_such_procedure", null));
        }

        [Fact]
        public void AFailedStatementOrQueryGivesItsConnectionBack()
        {
            DBMSFactory factory = DBMSFactory.GetDbSingleFactory();
            // A pool of one connection: if a failed call keeps it, the next call times out.
            string constring = factory.ConString + ";Max Pool Size=1;Connect Timeout=1";
            // Each failing call is followed by one that needs the single pooled connection, first
            // for ExecSql and then for ExecSqlReturnDataSet.
            Assert.Throws<SqlException>(() => factory.GetDB(constring, DBMSType.MsSqlServer).ExecSql("insert into no_such_table values (1)"));
            factory.GetDB(constring, DBMSType.MsSqlServer).ExecSql("select 1");
            Assert.Throws<SqlException>(() => factory.GetDB(constring, DBMSType.MsSqlServer).ExecSqlReturnDataSet("select * from no_such_table"));
            factory.GetDB(constring, DBMSType.MsSqlServer).ExecSql("select 1");
        }
    }
}
