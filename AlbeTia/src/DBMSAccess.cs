/*
 * Implements DBMSabstract for the ACCESS type with members that carry no logic: the constructor
 * stores nothing from its connection string, the void methods return at once, and the three query
 * methods return null.
 */
using System.Data;


namespace AlbeTia
{
    class DBMSAccess : DBMSabstract
    {
        public DBMSAccess(string constring)
        { }
        public override void Open()
        { }
        public override void Close()
        { }

        public override void SetParmas(string proctext, object[] parmas)
        {

        }
        public override string ExecProcedureSql(string proctext, object[] parmas)
        {
            return null;
        }
        public override DataSet ExecProcedureSqlReturnDataSet(string tablename, string proctext, object[] parmas)
        {
            return null;
        }
        public override void ExecSql(string sqlstring)
{ }
        public override DataSet ExecSqlReturnDataSet(string sqlstring)
        {
            return null;
        }
    }
}
