/*
 * Holds one row of the FLinks table, which records link requests from other sites: site and
 * administrator details, link type, state and apply and confirm dates. Callers set properties and
 * call Select to filter on every value that is not 0, empty or DateTime.MinValue, or Save, which
 * inserts when ID is 0 and updates the row with that ID otherwise. Each statement is formatted
 * from the fields, with single quotes in the five text columns doubled, and run through DALBase's
 * ExcuteTable or ExecuteNonQuery. Update, Insert and Delete succeed only when exactly one row is
 * affected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.FrameWork;
namespace TelvoNex.DataAccess
{
    /// <summary>
    /// 资源表　数据访问类.
    /// </summary>
    public class FLinks : DALBase
    {
		#region 字段 -----------
        //存储ID值，ID为序号，作为主键
		protected int m_ID = 0;
		//存储SiteName值，SiteName为网站名称
		protected string m_SiteName = string.Empty;
		//存储SiteUrl值，SiteUrl为网站主页地址
		protected string m_SiteUrl = string.Empty;
		//存储MasterName值，MasterName为网站管理员姓名
		protected string m_MasterName = string.Empty;
		//存储MasterEmail值，MasterEmail为管理员的邮箱，验证使用
		protected string m_MasterEmail = string.Empty;
		//存储MasterContact值，MasterContact为管理员联系方式
		protected string m_MasterContact = string.Empty;
		//存储LinkType值，LinkType为互链类型，１首页互链　２非首页互链
		protected int m_LinkType = 0;
		//存储State值，State为状态，１待确认　２已确认　３确认失败
		protected int m_State = 0;
		//存储ApplyDate值，ApplyDate为申请日期
		protected DateTime m_ApplyDate = DateTime.MinValue;
		//存储ConfirmDate值，ConfirmDate为审核日期
		protected DateTime m_ConfirmDate = DateTime.MinValue;
        #endregion
        #region 属性 -----------
        /// <summary>
        /// Constructor
        /// </summary>
        public FLinks()
        {
            // The column list matches Select's column order; unlike the announcement classes, this
            // class declares no column enum.
            m_Key = "ID";
            m_TableName = "FLinks";
            m_SelectedColumns = "ID, SiteName, SiteUrl, MasterName, MasterEmail, MasterContact, LinkType, State, ApplyDate, ConfirmDate";
        }

		/// <summary>
		/// 存取ID值，ID为序号，作为主键
		/// </summary>
		public virtual int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}
		/// <summary>
		/// 存取SiteName值，SiteName为网站名称
		/// </summary>
		public virtual string SiteName
		{
			get
			{
				return m_SiteName;
			}
			set
			{
				m_SiteName = value;
			}
		}
		/// <summary>
		/// 存取SiteUrl值，SiteUrl为网站主页地址
		/// </summary>
		public virtual string SiteUrl
		{
			get
			{
				return m_SiteUrl;
			}
			set
			{
				m_SiteUrl = value;
			}
		}
		/// <summary>
		/// 存取MasterName值，MasterName为网站管理员姓名
		/// </summary>
		public virtual string MasterName
		{
			get
			{
				return m_MasterName;
			}
			set
			{
				m_MasterName = value;
			}
		}
		/// <summary>
		/// 存取MasterEmail值，MasterEmail为管理员的邮箱，验证使用
		/// </summary>
		public virtual string MasterEmail
		{
			get
			{
				return m_MasterEmail;
			}
			set
			{
				m_MasterEmail = value;
			}
		}
		/// <summary>
		/// 存取MasterContact值，MasterContact为管理员联系方式
		/// </summary>
		public virtual string MasterContact
		{
			get
			{
				return m_MasterContact;
			}
			set
			{
				m_MasterContact = value;
			}
		}
		/// <summary>
		/// 存取LinkType值，LinkType为互链类型，１首页互链　２非首页互链
		/// </summary>
		public virtual int LinkType
		{
			// Per the field comment, 1 is a home-page link and 2 another page; 0 means no LinkType
			// filter in Select.
			get
			{
				return m_LinkType;
			}
			set
			{
				m_LinkType = value;
			}
		}
		/// <summary>
		/// 存取State值，State为状态，１待确认　２已确认　３确认失败
		/// </summary>
		public virtual int State
		{
			get
			{
				// Per the field comment, 1 pending, 2 confirmed, 3 failed; 0 leaves state out of
				// the filter, so listing pending requests means setting 1.
				return m_State;
			}
			set
			{
				m_State = value;
			}
		}
		/// <summary>
		/// 存取ApplyDate值，ApplyDate为申请日期
		/// </summary>
		public virtual DateTime ApplyDate
		{
			get
			{
				return m_ApplyDate;
			}
			set
			{
				m_ApplyDate = value;
			}
		}
		/// <summary>
		/// 存取ConfirmDate值，ConfirmDate为审核日期
		/// </summary>
		public virtual DateTime ConfirmDate
		{
			get
			{
				// MinValue means not confirmed yet as far as Select is concerned; Insert and
				// Update still send it through DateConvert.
				return m_ConfirmDate;
			}
			set
			{
				m_ConfirmDate = value;
			}
		}
        #endregion

        /// <summary>
        /// 数据查询.
        /// </summary>
        /// <returns>数据表</returns>
		public override DataTable Select()
		{
			string strSQL ="select ID, SiteName, SiteUrl, MasterName, MasterEmail, MasterContact, LinkType, State, ApplyDate, ConfirmDate from FLinks";
			string strWhere = string.Empty;
			// Each if covers only its next statement, so all the filters below apply independently
			// of ID. Defaults (0, null or empty text, MinValue) add no filter, so no value can be
			// searched for as exactly 0 or empty.
			if ( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);
				// Text filters are exact equality; a name Joe's Site becomes 'Joe''s Site'.
				if ( ! string.IsNullOrEmpty( m_SiteName ) )
					strWhere += string.Format(" and SiteName = '{0}'", m_SiteName.Replace("'", "''"));
				if ( ! string.IsNullOrEmpty( m_SiteUrl ) )
					strWhere += string.Format(" and SiteUrl = '{0}'", m_SiteUrl.Replace("'", "''"));
				if ( ! string.IsNullOrEmpty( m_MasterName ) )
					strWhere += string.Format(" and MasterName = '{0}'", m_MasterName.Replace("'", "''"));
				if ( ! string.IsNullOrEmpty( m_MasterEmail ) )
					strWhere += string.Format(" and MasterEmail = '{0}'", m_MasterEmail.Replace("'", "''"));
				if ( ! string.IsNullOrEmpty( m_MasterContact ) )
					strWhere += string.Format(" and MasterContact = '{0}'", m_MasterContact.Replace("'", "''"));
				if ( m_LinkType != 0 )
					strWhere += string.Format(" and LinkType = {0}", m_LinkType);
				if ( m_State != 0 )
					strWhere += string.Format(" and State = {0}", m_State);
				// Dates are matched exactly with the DateConvert output placed unquoted here, so a
				// date with a time part only finds rows stored with that same value.
				if ( m_ApplyDate != DateTime.MinValue )
					strWhere += string.Format(" and ApplyDate = {0}", DateConvert(m_ApplyDate));
				if ( m_ConfirmDate != DateTime.MinValue )
					strWhere += string.Format(" and ConfirmDate = {0}", DateConvert(m_ConfirmDate));
			if ( strWhere != string.Empty )
			{
				// Example: SiteUrl a.com and State 1 build "where 1=1 and SiteUrl = 'a.com' and
				// State = 1", and the Replace on the next line gives "where SiteUrl = 'a.com' and
				// State = 1". No criteria, no where clause: all rows.
				strSQL = string.Format( "{0} where 1=1{1}", strSQL, strWhere );
				strSQL = strSQL.Replace( "where 1=1 and ", "where " );
			}
			return ExcuteTable( strSQL );
		}
        /// <summary>
        /// 更新数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Update()
		{
			// All nine data columns are overwritten from the fields, so changing only State needs
			// the other fields loaded first or they are cleared. None of the five strings may be
			// null, since Replace is called on each.
			string strSQL = string.Format("update FLinks set SiteName = '{0}', SiteUrl = '{1}', MasterName = '{2}', MasterEmail = '{3}', MasterContact = '{4}', LinkType = {5}, State = {6}, ApplyDate = {7}, ConfirmDate = {8}"
							, m_SiteName.Replace("'", "''")
							, m_SiteUrl.Replace("'", "''")
							, m_MasterName.Replace("'", "''")
							, m_MasterEmail.Replace("'", "''")
							, m_MasterContact.Replace("'", "''")
							, m_LinkType.ToString()
							, m_State.ToString()
							, DateConvert(m_ApplyDate)
							, DateConvert(m_ConfirmDate)
							);
			strSQL += string.Format(" where ID = {0}", m_ID);
			// Returns false when no row has this ID.
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 插入数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Insert()
		{
			// ID is omitted so the database assigns it, and it is not copied back into m_ID.
			string strSQL = string.Format("insert into FLinks (SiteName, SiteUrl, MasterName, MasterEmail, MasterContact, LinkType, State, ApplyDate, ConfirmDate) values ('{0}', '{1}', '{2}', '{3}', '{4}', {5}, {6}, {7}, {8})"
							, m_SiteName.Replace("'", "''")
							, m_SiteUrl.Replace("'", "''")
							, m_MasterName.Replace("'", "''")
							, m_MasterEmail.Replace("'", "''")
							, m_MasterContact.Replace("'", "''")
							, m_LinkType.ToString()
							, m_State.ToString()
							, DateConvert(m_ApplyDate)
							, DateConvert(m_ConfirmDate)
							);
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 保存数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Save()
		{
			// 0 marks a new request. m_ID is still 0 after Insert, so a second Save inserts again.
			if ( m_ID == 0 )
				return Insert();
	
			return Update();
		}
        /// <summary>
        /// 删除数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Delete()
		{
			// Deletes by ID only, ignoring all other fields.
			string strSQL = string.Format("delete from FLinks where ID = {0}", m_ID);
			return ExecuteNonQuery(strSQL) == 1;
		}
    }
}
