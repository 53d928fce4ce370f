/*
 * Operations on site link records. The abstract FLinks forwards list, single-row, delete and save
 * calls to a new DataAccess.FLinks each time, and FLinksTable is its concrete form with nothing
 * overridden.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;

namespace TelvoNex.BusinessLogic.FLinksOP
{
    internal abstract class FLinks
    {
        public virtual DataTable SelectTable()
        {
            DataAccess.FLinks flManager = new DataAccess.FLinks();
            return flManager.Select();
        }

        public virtual DataRow SelectRow(int m_ID)
        {
            DataAccess.FLinks flManager = new DataAccess.FLinks();
            return flManager.Select(m_ID);
        }

        public virtual bool Delete(int mID)
        {
            DataAccess.FLinks flManager = new DataAccess.FLinks();
            return flManager.Delete(mID);
        }

        /// <summary>
        /// Unlike the other Save methods in this library, both ApplyDate and ConfirmDate come from
        /// the caller. Nothing is stamped with the current time, so callers decide what a date not
        /// yet reached holds.
        /// </summary>
        public virtual bool Save(int m_ID,
                    string m_SiteName,
                    string m_SiteUrl,
                    string m_MasterName,
                    string m_MasterEmail,
                    string m_MasterContact,
                    int m_LinkType,
                    int m_State,
                    DateTime m_ApplyDate,
                    DateTime m_ConfirmDate
            )
        {
            DataAccess.FLinks flManager = new DataAccess.FLinks();
            flManager.ID = m_ID;
            flManager.SiteName = m_SiteName;
            flManager.SiteUrl = m_SiteUrl;
            flManager.MasterName = m_MasterName;
            flManager.MasterEmail = m_MasterEmail;
            flManager.MasterContact = m_MasterContact;
            flManager.LinkType = m_LinkType;
            flManager.State = m_State;
            flManager.ApplyDate = m_ApplyDate;
            flManager.ConfirmDate = m_ConfirmDate;

            // Returns whatever the data layer reports for the save; the URL and email are not
            // validated at this level.
            return flManager.Save();
        }
    }

    internal class FLinksTable : FLinks
    {
        //just inherance member methods
    }
}
