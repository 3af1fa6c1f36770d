/*
 * Keeps one connection string read from XML configuration and creates database backends derived
 * from DBMSabstract. GetDbSingleFactory builds the single static instance, always with the
 * MsSqlServer type. GetDB without arguments uses the instance's ConString and MyDBType, while the
 * two-argument GetDB takes any string and type. Every GetDB call returns a new backend object with
 * its own connection state.
 */
using System.Data;

namespace AlbeTia
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DBMSType { Oracle, MsSqlServer, ACCESS };
    /// <summary>
    /// 数据库工厂类
    /// </summary>
    public class DBMSFactory
    {
        string _conString = null;
        public string ConString
        {
            get { return _conString; }
        }
        DBMSType _myDBType;
        public DBMSType MyDBType
        {
            get { return _myDBType; }
        }
        /// <summary>
        /// Stays null until the first GetDbSingleFactory call and is assigned nowhere else
        /// afterwards.
        /// </summary>
        static DBMSFactory _dbSingleFactory = null;

        /// <summary>
        /// 私有构造函数
        /// </summary>
        /// <param name="constring">连接字符串</param>
        /// <param name="myDBType">数据库类型</param>
        private DBMSFactory(string constring, DBMSType myDBType)
        {
            _conString = constring;
            _myDBType = myDBType;
        }
        /// <summary>
        /// 单例模式 获得一个连接字符串
        /// </summary>
        public static DBMSFactory GetDbSingleFactory()
        {
            // The first call reads the XML files and keeps the factory in _dbSingleFactory; later
            // calls return the kept one.
            if (null == _dbSingleFactory)
            {
                DataSet ds = new DataSet();
                // The schema file defines the tables and columns, and the data file fills them;
                // both relative paths resolve against the process's current directory.
                ds.ReadXmlSchema("dbconfig.xml");
                ds.ReadXml("mydbconfig.xml");
                // Only the constring column of the first row of the first table is used, so a data
                // file with no rows makes this indexer throw.
                string constr = ds.Tables[0].Rows[0]["constring"].ToString();
                return _dbSingleFactory = new DBMSFactory(constr, DBMSType.MsSqlServer);
            }
            else
            {
                return _dbSingleFactory;
            }
        }
        /// <summary>
        /// 工厂方法
        /// </summary>
        public DBMSabstract GetDB(string constring, DBMSType myDBType)
        {
            switch (myDBType)
            {
                case DBMSType.MsSqlServer:
                    return new DBMSSQLServer(constring);
                case DBMSType.Oracle:
                    return new DBMSOracle(constring);
                case DBMSType.ACCESS:
                    return new DBMSAccess(constring);
                default:
                    return new DBMSSQLServer(constring);
            }
        }
        /// <summary>
        /// 工厂方法
        /// </summary>
        public DBMSabstract GetDB()
        {           
            switch (MyDBType)
            {
                case DBMSType.MsSqlServer:
                    return new DBMSSQLServer(ConString);
                case DBMSType.Oracle:
                    return new DBMSSQLServer(ConString);
                case DBMSType.ACCESS:
                    return new DBMSSQLServer(ConString);
                default:
                    return new DBMSSQLServer(ConString);

            }
        }


    }
}
