/*
 * Static entry points for announcements. Reads and deletes go through Factory.Create with StdTable
 * or SelectEx, while the ordered list and Save use a DataAccess.Announce instance directly. Each
 * call builds a fresh object, so no state carries over between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;
using TelvoNex.BusinessLogic.AnnounceOP;
using TelvoNex.FrameWork;

namespace TelvoNex.BusinessLogic
{
	public class Announce 
	{

		public static DataTable GetStdTable()
		{
			return Factory.Create(AnnounceType.StdTable).SelectTable();
		}
		public static DataRow GetStdRow(int mID)
		{
			return Factory.Create(AnnounceType.StdTable).SelectRow(mID);
		}
		public static bool Delete(int mID)
		{
			return Factory.Create(AnnounceType.StdTable).Delete(mID);
		}


		public static DataTable GetExtendTable()
		{
			return Factory.Create(AnnounceType.SelectEx).SelectTable();
		}
		public static DataRow GetExtendRow(int mID)
		{
			return Factory.Create(AnnounceType.SelectEx).SelectRow(mID);
		}
        /// <summary>
        /// Fetches the whole table, then filters it in memory with DataTable.Select, keeping only
        /// rows whose State column equals 1, newest EditDate first.
        /// </summary>
        public static DataRow[] GetAllWithOrder()
        {
            DataAccess.Announce announceManager = new DataAccess.Announce();
            return announceManager.Select().
                Select(
                    string.Format("{0}={1}", ColDefine.ColAnnounce.State, 1),
                    ColDefine.ColAnnounce.EditDate.ToString() + " Desc");
        }


		public static bool Save(int	m_ID,
					string	m_Title,
					string	m_Contents,
					int	m_State,
					int	m_UserID
			)
		{
            DataAccess.Announce announceManager = new DataAccess.Announce();
            announceManager.ID = m_ID;
			announceManager.Title = m_Title;
			announceManager.Contents = m_Contents;
			announceManager.State = m_State;
			announceManager.UserID = m_UserID;
			// EditDate is always stamped with the server's local time here; callers cannot supply
			// it.
			announceManager.EditDate = DateTime.Now;

            return announceManager.Save();
		}
	}
}
