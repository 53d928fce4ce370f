/*
 * Maps rows of the Level1 table, the first-level navigation menu, with a name, display order
 * number, state and edit date. Select builds an equality filter from each field not left at 0,
 * empty or DateTime.MinValue; Save inserts when ID is 0 and otherwise updates by ID. Statements
 * are built as text, with single quotes in the name doubled, and run through ExcuteTable or
 * ExecuteNonQuery from DALBase, the write methods returning true only for exactly one affected
 * row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.FrameWork;
namespace TelvoNex.DataAccess
{
    /// <summary>
    /// 一级导航菜单表　数据访问类.
    /// </summary>
    public class Level1 : DALBase
    {
		#region 字段 -----------
        //存储ID值
		protected int m_ID = 0;
		//存储Level1Name值
		protected string m_Level1Name = string.Empty;
		//存储ShowNo值
		protected int m_ShowNo = 0;
		//存储State值
		protected int m_State = 0;
		//存储EditDate值
		protected DateTime m_EditDate = DateTime.MinValue;
        #endregion
        #region 属性 -----------
        /// <summary>
        /// Constructor
        /// </summary>
        public Level1()
        {
            // The column list follows the order used in Select.
            m_Key = "ID";
            m_TableName = "Level1";
            m_SelectedColumns = "ID, Level1Name, ShowNo, State, EditDate";
        }

		/// <summary>
		/// 存取ID值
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
		/// 存取Level1Name值
		/// </summary>
		public virtual string Level1Name
		{
			get
			{
				return m_Level1Name;
			}
			set
			{
				m_Level1Name = value;
			}
		}
		/// <summary>
		/// 存取ShowNo值
		/// </summary>
		public virtual int ShowNo
		{
			// 0 leaves ShowNo out of the Select filter, so an item at position 0 cannot be looked
			// up by it.
			get
			{
				return m_ShowNo;
			}
			set
			{
				m_ShowNo = value;
			}
		}
		/// <summary>
		/// 存取State值
		/// </summary>
		public virtual int State
		{
			get
			{
				return m_State;
			}
			set
			{
				m_State = value;
			}
		}
		/// <summary>
		/// 存取EditDate值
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
        #endregion

        /// <summary>
        /// 数据查询.
        /// </summary>
        /// <returns>数据表</returns>
		public override DataTable Select()
		{
			string strSQL ="select ID, Level1Name, ShowNo, State, EditDate from Level1";
			string strWhere = string.Empty;
			// Each if governs only the statement after it; the name, ShowNo, State and date tests
			// run whatever ID holds.
			if ( m_ID != 0 )
				strWhere += string.Format(" and ID = {0}", m_ID);
				// Exact match on the name, with single quotes doubled.
				if ( ! string.IsNullOrEmpty( m_Level1Name ) )
					strWhere += string.Format(" and Level1Name = '{0}'", m_Level1Name.Replace("'", "''"));
				if ( m_ShowNo != 0 )
					strWhere += string.Format(" and ShowNo = {0}", m_ShowNo);
				if ( m_State != 0 )
					strWhere += string.Format(" and State = {0}", m_State);
				if ( m_EditDate != DateTime.MinValue )
					strWhere += string.Format(" and EditDate = {0}", DateConvert(m_EditDate));
			if ( strWhere != string.Empty )
			{
				// Example: Level1Name Home and State 1 give "where 1=1 and Level1Name = 'Home' and
				// State = 1", then "where Level1Name = 'Home' and State = 1". Without criteria
				// every menu entry is returned.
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
			// Writes all four data columns, so unset fields overwrite stored ones; Level1Name must
			// not be null because Replace is called on it.
			string strSQL = string.Format("update Level1 set Level1Name = '{0}', ShowNo = {1}, State = {2}, EditDate = {3}"
							, m_Level1Name.Replace("'", "''")
							, m_ShowNo.ToString()
							, m_State.ToString()
							, DateConvert(m_EditDate)
							);
			strSQL += string.Format(" where ID = {0}", m_ID);
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 插入数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Insert()
		{
			// The database supplies ID, and m_ID is not set from it afterwards.
			string strSQL = string.Format("insert into Level1 (Level1Name, ShowNo, State, EditDate) values ('{0}', {1}, {2}, {3})"
							, m_Level1Name.Replace("'", "''")
							, m_ShowNo.ToString()
							, m_State.ToString()
							, DateConvert(m_EditDate)
							);
			return ExecuteNonQuery(strSQL) == 1;
		}
        /// <summary>
        /// 保存数据.
        /// </summary>
        /// <returns>布尔值</returns>
		public override bool Save()
		{
			// ID 0 means insert; since m_ID stays 0 after Insert, a repeated Save inserts again.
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
			// Removes by ID alone; false when no such row exists.
			string strSQL = string.Format("delete from Level1 where ID = {0}", m_ID);
			return ExecuteNonQuery(strSQL) == 1;
		}
    }
}
