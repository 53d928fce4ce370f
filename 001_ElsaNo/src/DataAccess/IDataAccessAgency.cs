using System;
using System.Data;

using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.OracleClient;
using System.Security.Cryptography;


using ElsaNo.Security;

namespace ElsaNo.DataAccess
{
    public enum ConnectionType
    {
        Odbc = 0, OleDb = 1, SqlClient = 2, OracleClient = 3
    };

	/// <summary>
	/// 数据库连接接口
	/// </summary>
	public interface IDataAccessAgency
	{
        #region Execute [结果集关系操作]
        /// <summary>
        /// 执行查询SQL返回包含数据表结构的结果集
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        DataTable ExecuteTable(string cmdText, params object[] args);

        /// <summary>
        /// 获取指定数据表的结构
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        DataTable ExecuteSchema(string cmdText, params object[] args);

        /// <summary>
        /// 执行查询SQL返回第一行记录
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        DataRow ExecuteRow(string cmdText, params object[] args);

        /// <summary>
        /// 执行查询SQL返回结果集第一行第一列
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        object ExecuteScalar(string cmdText, params object[] args);

        /// <summary>
        /// 执行查询SQL返回结果集第一行第一列的整数结果
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        int ExecuteInterger(string cmdText, params object[] args);

        /// <summary>
        /// 执行修改SQL，返回受影响行
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        int ExecuteNonQuery(string cmdText, params object[] args);
        #endregion

        #region Transaction [事物控制]
        /// <summary>
        /// 关闭连接
        /// </summary>
        void Close();

        /// <summary>
        /// 获取数据源类型
        /// </summary>
        /// <returns></returns>
        DataSourceType GetDataSourceType();

        /// <summary>
        /// 开启事物
        /// </summary>
        void BeginTransaction();

        /// <summary>
        /// 提交事物
        /// </summary>
        void Commit();

        /// <summary>
        /// 回滚事物
        /// </summary>
        void RollBack();
        #endregion

        #region Convert
        /// <summary>
        /// 时间转换
        /// </summary>
        /// <param name="ConvertDate">时间</param>
        /// <returns></returns>
        string DateConvert(string ConvertDate); 
        #endregion
	}
}
