using System.Data;

namespace AlbeTia
{
    /// <summary>
    /// Base for every database accessor; callers obtain an instance through DBMSFactory.GetDB and
    /// call it without knowing the concrete database type.
    /// </summary>
    public abstract class DBMSabstract
    {
        /// <summary>
        /// 打开数据库
        /// </summary>
        public abstract void Open();
        /// <summary>
        /// 关闭数据库
        /// </summary>
        public abstract void Close();

       /// <summary>
       /// 设置sql参数
       /// </summary>
        public abstract void SetParmas(string proctext, object[] parmas);
        /// <summary>
        /// 执行存储过程Sql影响行数
        /// </summary>
        public abstract string ExecProcedureSql(string proctext, object[] parmas);
        /// <summary>
        /// 执行存储过程Sql并返回内存表
        /// </summary>
        public abstract DataSet ExecProcedureSqlReturnDataSet(string tablename, string proctext, object[] parmas);
        /// <summary>
        /// 执行Sql语句影响行数
        /// </summary>
        public abstract void ExecSql(string sqlstring);
        /// <summary>
        /// 执行Sql语句并返回内存表
        /// </summary>
        public abstract DataSet ExecSqlReturnDataSet(string sqlstring);
    }
}
