/*
 * Runs DBMSabstract operations against SQL Server through one SqlConnection built from the
 * constructor's string and reused by every call on the instance. Stored-procedure methods first
 * call SetParmas, which puts a fresh stored-procedure command with the caller's parameters in the
 * shared cmd field, then run that field. Plain SQL methods build their own command or adapter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace AlbeTia
{
    /// <summary>
    /// Sql数据库
    /// </summary>
    class DBMSSQLServer : DBMSabstract
    {
        /// <summary>
        /// Both fields live as long as the instance; cmd holds whichever command was built last.
        /// </summary>
        SqlConnection conn = null;
        SqlCommand cmd = null;
        public DBMSSQLServer(string constring)
        {
            conn = new SqlConnection(constring);
        }
        public override void Open()
        {
            // Only a Closed connection is opened, so calling Open on an already open connection
            // does nothing.
            if (conn != null && conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
        }
        public override void Close()
        {
            if (conn != null && conn.State == ConnectionState.Open)
            {
                conn.Close();
            }
        }
        public override void SetParmas(string proctext, object[] parmas)
        {
            cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = proctext;          
      
      
            if (cmd.Parameters.Count > 0)
            {
                cmd.Parameters.Clear();
            }
            if (parmas != null && parmas.Length > 0)
            {
                // Each element is cast to SqlParameter, so an element of any other type throws
                // InvalidCastException.
                foreach (SqlParameter p in parmas)
                {                          
                    cmd.Parameters.Add(p);
                }
            }

        }
        /// <summary>
        /// 执行存储过程Sql影响行数
        /// </summary>
        public override string ExecProcedureSql(string proctext, object[] parmas)
        {
            try
            {
                SetParmas(proctext, parmas);
                Open();
                int result = cmd.ExecuteNonQuery();
                // Emptying the collection detaches the caller's SqlParameter objects, which can
                // belong to only one collection at a time, so they can be passed to a later call.
                cmd.Parameters.Clear();
                Close();
                // ExecuteNonQuery gives the affected row count, so a procedure that updates 3 rows
                // returns "3".
                return Convert.ToString(result);
            }
            catch
            {
                Close();
                throw;
            }
        }
        /// <summary>
        /// 执行存储过程Sql并返回内存表
        /// </summary>
        public override DataSet ExecProcedureSqlReturnDataSet(string tablename, string proctext, object[] parmas)
        {
            SetParmas(proctext, parmas);
            DataSet dataset = new DataSet();
            using (SqlDataAdapter da = new SqlDataAdapter())
            {
                da.SelectCommand = cmd;
                // Fill opens the closed connection itself and closes it again afterwards, so this
                // method needs no Open or Close.
                da.Fill(dataset, tablename);
            }
            return dataset;

        }
        /// <summary>
        /// 执行Sql语句影响行数
        /// </summary>
        public override void ExecSql(string sqlstring)
        {
            // The finally closes the connection even when the statement fails.
            cmd = new SqlCommand(sqlstring, conn);
            try
            {
                Open();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 执行Sql语句并返回内存表
        /// </summary>
        public override DataSet ExecSqlReturnDataSet(string sqlstring)
        {
            using (SqlDataAdapter da = new SqlDataAdapter(sqlstring, conn))
            {
                DataSet dataset = new DataSet();
                try
                {
                    Open();
                    da.Fill(dataset, "0");
                }
                finally
                {
                    Close();
                }
                return dataset;
            }

        }
    }
}
