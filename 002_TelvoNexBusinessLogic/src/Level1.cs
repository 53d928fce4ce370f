/*
 * Static facade for first-level records, forwarding reads, deletes and saves to a new
 * DataAccess.Level1 on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;
using TelvoNex.FrameWork;

namespace TelvoNex.BusinessLogic
{
    public class Level1
	{
		public static DataTable GetAll()
		{
		    DataAccess.Level1 l1Manager =new DataAccess.Level1();
			return l1Manager.Select();
		}

		public static DataRow GetSingleRow( int mID)
		{
			 DataAccess.Level1 l1Manager =new DataAccess.Level1();
			return l1Manager.Select(mID);
		}

		public static bool Delete( int mID)
		{
			 DataAccess.Level1 l1Manager =new DataAccess.Level1();
			return l1Manager.Delete(mID);
		}
		/// <summary>
		/// Loads every row and filters in memory with DataTable.Select, keeping only State equal to
		/// 1, sorted by ShowNo ascending because no direction is given. An empty table yields an
		/// empty array.
		/// </summary>
		public static DataRow[] GetAllWithOrder()
		{
			 DataAccess.Level1 l1Manager =new DataAccess.Level1();
            return l1Manager.Select().Select(
                    string.Format("{0}={1}", ColDefine.ColLevel1.State, 1)
                    , ColDefine.ColLevel1.ShowNo.ToString());
		}


		public static bool Save(
						int m_ID,
						string m_Level1Name,
						int m_ShowNo,
						int m_State
			)
		{
			 DataAccess.Level1 l1Manager =new DataAccess.Level1();
			l1Manager.ID = m_ID;
			l1Manager.Level1Name = m_Level1Name;
			l1Manager.ShowNo = m_ShowNo;
			l1Manager.State = m_State;
			// EditDate always gets the current local time here.
			l1Manager.EditDate = DateTime.Now;
			return l1Manager.Save();
		}
	}
}
