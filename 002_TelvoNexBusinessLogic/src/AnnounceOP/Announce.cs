/*
 * Base behaviour for the announcement variants that Factory hands out. Each virtual method creates
 * its own DataAccess.Announce and forwards to the plain Select, Delete or Save call, so subclasses
 * override only what differs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;
using TelvoNex.FrameWork;

namespace TelvoNex.BusinessLogic.AnnounceOP
{
    public abstract class Announce
    {
        public virtual DataTable SelectTable()
        {
            DataAccess.Announce aManager = new DataAccess.Announce();
            return aManager.Select();
        }

        public virtual DataRow SelectRow(int m_ID)
        {
            DataAccess.Announce aManager = new DataAccess.Announce();
            return aManager.Select(m_ID);
        }

        public virtual bool Delete(int mID)
        {
            DataAccess.Announce aManager = new DataAccess.Announce();
            return aManager.Delete(mID);
        }

        /// <summary>
        /// Copies the arguments onto a new data object and saves it; EditDate is set to
        /// DateTime.Now rather than taken from the caller.
        /// </summary>
        public virtual bool Save(int m_ID,
                    string m_Title,
                    string m_Contents,
                    int m_State,
                    int m_UserID)
        {
            DataAccess.Announce aManager = new DataAccess.Announce();
            aManager.ID = m_ID;
            aManager.Title = m_Title;
            aManager.Contents = m_Contents;
            aManager.State = m_State;
            aManager.UserID = m_UserID;
            aManager.EditDate = DateTime.Now ;

            return aManager.Save();
        }

    }
}
