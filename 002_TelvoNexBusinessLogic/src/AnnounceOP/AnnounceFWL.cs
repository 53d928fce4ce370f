/*
 * Three announcement variants. One lists only State 1 rows, newest first, and refuses every other
 * operation; one switches reads to the data layer's SelectEx; one keeps the base behaviour
 * unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;
using TelvoNex.FrameWork;

namespace TelvoNex.BusinessLogic.AnnounceOP
{
    public class AnnounceHideFilter : Announce
    {

        /// <summary>
        /// Filtering and ordering happen in the data layer through SelectFromWhere, which is passed
        /// a State-equals-1 condition and an EditDate descending sort, both built from ColDefine
        /// column names.
        /// </summary>
        public override DataTable SelectTable()
        {
            DataAccess.Announce announceManager = new DataAccess.Announce();
            return announceManager.SelectFromWhere(
                string.Format(" {0} = {1}", ColDefine.ColAnnounce.State, 1)
                , ColDefine.ColAnnounce.EditDate.ToString() + " Desc");
        }

        /// <summary>
        /// Single-row reads, Delete and Save all throw a plain Exception in this variant, so
        /// callers must use only SelectTable on it.
        /// </summary>
        public override DataRow SelectRow(int m_ID)
        {
            throw new Exception("not suports this method in current child class");
        }
        public override bool Delete(int mID)
        {
            throw new Exception("not suports this method in current child class");
        }
        public override bool Save(int m_ID,
                    string m_Title,
                    string m_Contents,
                    int m_State,
                    int m_UserID)
        {
            throw new Exception("not suports this method in current child class");
        }


    }
    public class AnnounceEx1 : Announce
    {
        public override DataTable SelectTable()
        {
            DataAccess.Announce announceManager = new DataAccess.Announce();
            return announceManager.SelectEx();
        }

        public override DataRow SelectRow(int m_ID)
        {
            DataAccess.Announce announceManager = new DataAccess.Announce();
            return announceManager.SelectEx(m_ID);
        }

    }

    public class AnnounceTable : Announce
    {
        //just inherance member methods
    }
}
