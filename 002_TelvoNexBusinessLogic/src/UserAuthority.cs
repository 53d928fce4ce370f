/*
 * Serializable holder for a user's identity, filled once from a user row and read-only afterward.
 */
using System;
using System.Data;
using TelvoNex.FrameWork;

namespace TelvoNex.BusinessLogic
{
    [Serializable]
    public class UserAuthority
    {
        private string m_UserID = string.Empty;
        private string m_UserName = string.Empty;
        private string m_UserAlias = string.Empty;

        public UserAuthority()
        { }

        public UserAuthority(DataRow dr)
        {
            // A null row leaves all three values as empty strings, and a DBNull column becomes an
            // empty string through ToString. A missing column makes the DataRow indexer throw, so
            // the row must carry the Alias, UserName and ID columns that ColDefine names.
            if (dr != null)
            {
                m_UserAlias = dr[ColDefine.ColUsers.Alias.ToString()].ToString();
                m_UserName = dr[ColDefine.ColUsers.UserName.ToString()].ToString();
                m_UserID = dr[ColDefine.ColUsers.ID.ToString()].ToString();
            }
        }

        public string UserID
        {
            get { return m_UserID; }
        }

        public string UserName
        {
            get { return m_UserName; }
        }

        public string UserAlias
        {
            get { return m_UserAlias; }
        }
    }
}
