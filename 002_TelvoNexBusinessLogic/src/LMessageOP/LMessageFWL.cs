/*
 * Guestbook message operations. The abstract LMessage forwards list, single-row, delete and save
 * calls to a new DataAccess.LMessage per call, LMessageTable keeps them as they are, and
 * LMessageTop10 replaces only the list with a limited query. The factories in LMessageOP choose
 * which variant a caller gets.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;

namespace TelvoNex.BusinessLogic.LMessageOP
{
    /// <summary>
    /// 留言本数据库操作类
    /// </summary>
    public abstract class LMessage
    {
        /// <summary>
        /// 取得全部留言DataTable类型数据
        /// </summary>
        public virtual DataTable GetTable()
        {
            DataAccess.LMessage lmManager = new DataAccess.LMessage();
            return lmManager.Select();
        }

        /// <summary>
        /// 取得单条留言实体类
        /// </summary>
        public virtual DataRow GetRow(int mID)
        {
            DataAccess.LMessage lmManager = new DataAccess.LMessage();
            return lmManager.Select(mID);
        }

        /// <summary>
        /// 删除一个留言
        /// </summary>
        /// <param name="mID">id</param>
        public virtual bool Delete(int mID)
        {
            DataAccess.LMessage lmManager = new DataAccess.LMessage();
            return lmManager.Delete(mID);
        }

        /// <summary>
        /// 保存留言
        /// </summary>
        public virtual bool Save(int m_ID,
            string m_GuestName,
            string m_Email,
            string m_Message,
            int m_State,
            DateTime m_EditDate)
        {
            DataAccess.LMessage lmManager = new DataAccess.LMessage();
            lmManager.ID = m_ID;
            lmManager.GuestName = m_GuestName;
            lmManager.Email = m_Email;
            lmManager.Message = m_Message;
            lmManager.State = m_State;
            // EditDate is taken from the caller, not set to the current time, so a save keeps
            // whatever date is passed in.
            lmManager.EditDate = m_EditDate;

            return lmManager.Save();
        }
    }

    public class LMessageTable : LMessage
    {
        //just inherance member methods
    }

    /// <summary>
    /// Internal, so outside code reaches it only through Top10Factory; its single-row, delete and
    /// save behaviour is inherited unchanged.
    /// </summary>
    internal class LMessageTop10 : LMessage
    {
        public override DataTable GetTable()
        {
            DataAccess.LMessage lmManager = new DataAccess.LMessage();
            // Passes 10 as the count to SelectTopShow instead of loading the full table.
            return lmManager.SelectTopShow(10);
        }
    }
}
