/*
 * Wraps one ODBC connection to a data file given by its path. The constructor only builds the
 * connection string. OpenDB creates and opens a new connection, GetDT fills a DataTable from a
 * query, ExecuteNonQuery runs a statement and returns the affected row count, and CloseDB closes
 * the connection. Call OpenDB before GetDT or ExecuteNonQuery: until then cnn is a connection with
 * no connection string.
 */
using System.Data;
using System.Data.Odbc;

namespace ElsaNo.DataAccess
{
    public class SimpleDBAccess
    {
        private OdbcConnection cnn = new OdbcConnection();
        /// <summary>
        /// The "{0}" form is never formatted; the constructor replaces the whole string and appends
        /// the path as is.
        /// </summary>
        private string strConnect = "Driver={Microsoft Access Driver (*.mdb)};Dbq={0}";

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filePath">数据文件路径</param>
        public SimpleDBAccess(string filePath)
        {
            strConnect = "Driver={Microsoft Access Driver (*.mdb)};Dbq=" + filePath;
        }
        #endregion

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void CloseDB()
        {
            cnn.Close();
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        public void OpenDB()
        {
            cnn = new OdbcConnection(strConnect);
            cnn.Open();
        }

        /// <summary>
        /// 获取数据库
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable GetDT(string sql)
        {
            OdbcDataAdapter oda = new OdbcDataAdapter(sql, cnn);
            DataTable mydt = new DataTable();
            oda.Fill(mydt);
            return mydt;
        }

        /// <summary>
        /// 执行sql
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql)
        {
            OdbcCommand cmd;
            cmd = new OdbcCommand(sql, cnn);
            return cmd.ExecuteNonQuery();
        }
    }
}
