using System.Data.SqlClient;
using AlbeTia;
using SqlServerStandIn;

namespace Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once for the test run, on the port of mydbconfig.xml.
    /// </summary>
    public static class StandIn
    {
        static StandIn()
        {
            string source = new SqlConnectionStringBuilder(DBMSFactory.GetDbSingleFactory().ConString).DataSource;
            new SqlServer(int.Parse(source.Split(',')[1]), ":memory:", new[] { "dot_renyuan_yidong.sql" }).Start();
        }

        public static DBMSabstract GetDB()
        {
            return DBMSFactory.GetDbSingleFactory().GetDB();
        }
    }
}
