/*
 * Static facade over DataAccess.Settings for KeyFlag and Contents pairs; each call creates its own
 * data object and returns its result.
 */
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;


namespace TelvoNex.BusinessLogic
{
    public class Settings
    {
        public static DataTable GetAll()
        {
            TelvoNex.DataAccess.Settings settingManager = new TelvoNex.DataAccess.Settings();
            return settingManager.Select();
        }

		/// <summary>
		/// Looks up by numeric ID; there is no lookup by KeyFlag at this level.
		/// </summary>
		public static DataRow GetSingleRow( int mID)
		{
			TelvoNex.DataAccess.Settings settingManager = new TelvoNex.DataAccess.Settings();
			return settingManager.Select(mID);
		}

		public static bool Delete( int mID)
		{
			TelvoNex.DataAccess.Settings settingManager = new TelvoNex.DataAccess.Settings();
			return settingManager.Delete(mID);
		}


		/// <summary>
		/// Only ID, KeyFlag and Contents are set; unlike the other Save methods in this library, no
		/// EditDate is stamped.
		/// </summary>
		public static bool Save(int	m_ID,
					string	m_KeyFlag,
					string	m_Contents
			)
		{
			  TelvoNex.DataAccess.Settings settingManager = new TelvoNex.DataAccess.Settings();
			  settingManager.ID = m_ID;
			  settingManager.KeyFlag = m_KeyFlag;
			  settingManager.Contents = m_Contents;
			  return settingManager.Save();
		}
    }
}
