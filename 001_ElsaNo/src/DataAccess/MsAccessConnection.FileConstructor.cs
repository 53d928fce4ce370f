namespace ElsaNo.DataAccess
{
	/// <summary>
	/// 使用 Jet OLE DB Provider 到 MsAccess 的连接。
	/// </summary>
	public partial class MsAccessConnection
	{
		#region 构造函数

		/// <summary>
		/// 使用默认参数初始化
		/// </summary>
		/// <param name="filename">存储 Access 数据库文件的绝对路径</param>
		public MsAccessConnection(ConnectionType type,string filename) : base(type)
		{
			m_Filename = filename;
			m_Username = string.Empty;
			m_Password = string.Empty;
			m_CustomString = string.Empty;
        }
        #endregion
    }
}
