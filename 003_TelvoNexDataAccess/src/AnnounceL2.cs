/*
 * Reads and writes rows of the AnnounceL2 table, whose rows link to a second-level navigation
 * entry through Level2ID. Properties hold one row's values; Select turns every non-default value
 * into an equality filter, and Save picks Insert when ID is 0 or Update otherwise. All statements
 * are built by string formatting, with single quotes in text doubled, and run through the DALBase
 * helpers ExcuteTable and ExecuteNonQuery. Update, Insert and Delete report success only when
 * exactly one row changes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.FrameWork;
namespace TelvoNex.DataAccess
{
    /// <summary>
    /// 公告表（二级导航条）　数据访问类.
    /// </summary>
    public class AnnounceL2 : DALBase
    {
		#region 字段 -----------
        //存储ID值，ID为增量，主键
		protected int m_ID = 0;
		//存储DisplayDate值，DisplayDate为显示日期
		protected DateTime m_DisplayDate = DateTime.MinValue;
		//存储Title值，Title为标题
		protected string m_Title = string.Empty;
		//存储Contents值，Contents为内容
		protected string m_Contents = string.Empty;
		//存储Level2ID值，Level2ID为二级导航条ID
		protected int m_Level2ID = 0;
		//存储State值，State为状态，【１默认　２显示隐藏】
		protected int m_State = 0;
		//存储EditDate值，EditDate为编辑日期
		protected DateTime m_EditDate = DateTime.MinValue;
		//存储UserID值，UserID为公告发布者
		protected int m_UserID = 0;
        #endregion
        #region 属性 -----------
        /// <summary>
        /// Constructor
        /// </summary>
        public AnnounceL2()
        {
            // The column list set here matches the order of Select and of the ColAnnounceL2 enum
            // values 0 to 7.
            m_Key = "ID";
            m_TableName = "AnnounceL2";
            m_SelectedColumns = "ID, DisplayDate, Title, Contents, Level2ID, State, EditDate, UserID";
        }

		/// <summary>
		/// 存取ID值，ID为增量，主键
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
		/// 存取DisplayDate值，DisplayDate为显示日期
		/// </summary>
		public virtual DateTime DisplayDate
		{
			get
			{
				return m_DisplayDate;
			}
			set
			{
				m_DisplayDate = value;
			}
		}
		/// <summary>
		/// 存取Title值，Title为标题
		/// </summary>
		public virtual string Title
		{
			get
			{
				return m_Title;
			}
			set
			{
				m_Title = value;
			}
		}
		/// <summary>
		/// 存取Contents值，Contents为内容
		/// </summary>
		public virtual string Contents
		{
			get
			{
				return m_Contents;
			}
			set
			{
				m_Contents = value;
			}
		}
		/// <summary>
		/// 存取Level2ID值，Level2ID为二级导航条ID
		/// </summary>
		public virtual int Level2ID
		{
			// 0, the initial value, leaves Level2ID out of the Select filter; Insert and Update
			// still write it as 0.
			get
			{
				return m_Level2ID;
			}
			set
			{
				m_Level2ID = value;
			}
		}
		/// <summary>
		/// 存取State值，State为状态，【１默认　２显示隐藏】
		/// </summary>
		public virtual int State
		{
			get
			{
				// By the field comment, 1 is the default and 2 hides the item; 0 adds no State
				// filter.
				return m_State;
			}
			set
			{
				m_State = value;
			}
		}
		/// <summary>
		/// 存取EditDate值，EditDate为编辑日期
		/// </summary>
		public virtual DateTime EditDate
		{
			get
			{
				return m_EditDate;
			}
			set
			{
				m_EditDate = value;
			}
		}
		/// <summary>
		/// 存取UserID值，UserID为公告发布者
		/// </summary>
		public virtual int UserID
		{
			get
			{
				return m_UserID;
			}
			set
			{
				m_UserID = value;
			}
		}
        #endregion

        /// <summary>
        /// 数据查询.
        /// </summary>
        /// <returns>数据表</returns>
		public override DataTable Select()
		{
			string strSQL ="select ID, DisplayDate, Title, Contents, Level2ID, State, EditDate, UserID from AnnounceL2";
			string strWhere = string.Empty;
			// Unset values (0, null or empty text, DateTime.MinValue) are skipped. Each if
			// controls just the following statement, so every test below runs on its own, not
			// inside the ID test.
			if ( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);
				// DateConvert output goes into the statement without quotes added here, and the
				// match is exact to whatever precision it carries.
				if ( m_DisplayDate != DateTime.MinValue )
					strWhere += string.Format(" and DisplayDate = {0}", DateConvert(m_DisplayDate));
				// Exact match; single quotes are doubled, so It's stays inside the literal as
				// 'It''s'.
				if ( ! string.IsNullOrEmpty( m_Title ) )
					strWhere += string.Format(" and Title = '{0}'", m_Title.Replace("'", "''"));
				if ( ! string.IsNullOrEmpty( m_Contents ) )
					strWhere += string.Format(" and Contents = '{0}'", m_Contents.Replace("'", "''"));
				if ( m_Level2ID != 0 )
					strWhere += string.Format(" and Level2ID = {0}", m_Level2ID);
				if ( m_State != 0 )
					strWhere += string.Format(" and State = {0}", m_State);
				if ( m_EditDate != DateTime.MinValue )
					strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));
				if ( m_UserID != 0 )
					strWhere += string.Format(" and UserID = {0}", m_UserID);
			if ( strWhere != string.Empty )
			{
				// Example: Level2ID 3 and Title News give "where 1=1 and Title = 'News' and
				// Level2ID = 3", and the next line shortens the prefix to "where Title = 'News'
				// and Level2ID = 3". Criteria follow field order, not the order they were set.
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
			// All seven data columns are always written, so defaults overwrite what is stored;
			// Title and Contents must be non-null for Replace to run.
			string strSQL = string.Format("update AnnounceL2 set DisplayDate = {0}, Title = '{1}', Contents = '{2}', Level2ID = {3}, State = {4}, EditDate = {5}, UserID = {6}"
							, DateConvert(m_DisplayDate)
							, m_Title.Replace("'", "''")
							, m_Contents.Replace("'", "''")
							, m_Level2ID.ToString()
							, m_State.ToString()
							, DateConvert(m_EditDate)
							, m_UserID.ToString()
							);
			strSQL += string.Format(" where ID = {0}", m_ID);
			// A missing ID gives 0 rows and so false.
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 插入数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Insert()
		{
			// ID comes from the database; m_ID is not updated with the new value.
			string strSQL = string.Format("insert into AnnounceL2 (DisplayDate, Title, Contents, Level2ID, State, EditDate, UserID) values ({0}, '{1}', '{2}', {3}, {4}, {5}, {6})"
							, DateConvert(m_DisplayDate)
							, m_Title.Replace("'", "''")
							, m_Contents.Replace("'", "''")
							, m_Level2ID.ToString()
							, m_State.ToString()
							, DateConvert(m_EditDate)
							, m_UserID.ToString()
							);
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 保存数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Save()
		{
			// 0 means not yet stored. m_ID stays 0 after Insert, so repeating Save adds another
			// row.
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
			// Removes by ID only; returns false if that ID is absent.
			string strSQL = string.Format("delete from AnnounceL2 where ID = {0}", m_ID);
			return ExecuteNonQuery(strSQL) == 1;
		}
		/// <summary>
        /// 公告表（二级导航条）的列.
        /// </summary>
		public enum ColAnnounceL2
		{
			/// <summary>
			/// ID
			/// </summary>
			ID = 0,
			/// <summary>
			/// DisplayDate
			/// </summary>
			DisplayDate = 1,
			/// <summary>
			/// Title
			/// </summary>
			Title = 2,
			/// <summary>
			/// Contents
			/// </summary>
			Contents = 3,
			/// <summary>
			/// Level2ID
			/// </summary>
			Level2ID = 4,
			/// <summary>
			/// State
			/// </summary>
			State = 5,
			/// <summary>
			/// EditDate
			/// </summary>
			EditDate = 6,
			/// <summary>
			/// UserID
			/// </summary>
			UserID = 7,
		}
    }
}
