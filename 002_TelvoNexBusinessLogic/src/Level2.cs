/*
 * Static facade for second-level records. Each method creates a DataAccess.Level2 and returns its
 * result directly, and GetAll_Levl21 and GetDDLList expose the data layer's GetDisplayTable and
 * GetDDLList queries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;

namespace TelvoNex.BusinessLogic
{
    public class Level2
    {
        public static DataTable GetAll()
        {
            DataAccess.Level2 level2Manager = new DataAccess.Level2();
            return level2Manager.Select();
        }

		public static DataRow GetSingleRow( int mID)
		{
			DataAccess.Level2 level2Manager = new DataAccess.Level2();
			return level2Manager.Select(mID);
		}

		public static bool Delete( int mID)
		{
			DataAccess.Level2 level2Manager = new DataAccess.Level2();
			return level2Manager.Delete(mID);
		}
		/// <summary>
		/// Returns GetDisplayTable rather than Select, so its columns can differ from those GetAll
		/// returns.
		/// </summary>
		public static DataTable GetAll_Levl21()
        {
            DataAccess.Level2 level2Manager = new DataAccess.Level2();
            return level2Manager.GetDisplayTable();
        }
        public static DataTable GetDDLList()
        {
            DataAccess.Level2 level2Manager = new DataAccess.Level2();
            return level2Manager.GetDDLList();
        }

		public static bool Save(int	m_ID,
					string	m_Level2Name,
					int	m_Level1ID,
					int	m_ShowNo,
					int	m_State
			)
		{
            DataAccess.Level2 level2Manager = new DataAccess.Level2();
			level2Manager.ID			=	m_ID;
			level2Manager.Level2Name	=	m_Level2Name;
			// Level1ID ties the record to a first-level parent and is passed on without any check
			// that the parent exists.
			level2Manager.Level1ID		=	m_Level1ID;
			level2Manager.ShowNo		=	m_ShowNo;
			level2Manager.State		=	m_State;
			// EditDate is stamped with the local time.
			level2Manager.EditDate		=	DateTime.Now;
			return	level2Manager.Save();
		}
    }
}
