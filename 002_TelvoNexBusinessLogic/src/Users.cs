/*
 * Login check and user record maintenance. CheckPassword finds a user by alias and compares the
 * MyMD5.Encrypt output for the entered password with the stored Password text. On a match it
 * builds a UserAuthority from the same row; the other methods forward to a new DataAccess.Users.
 */
using System;
using System.Data;
using TelvoNex.DataAccess;
using ElsaNo.Security;
using TelvoNex.FrameWork;

namespace TelvoNex.BusinessLogic
{
    public class Users
    {
        public static bool CheckPassword(string loginStr, string pwdStr, out string errorMsg, out UserAuthority userAuth)
        {
            errorMsg = "";
            // Both out values are set before the lookup, so callers always get a non-null
            // UserAuthority, which stays empty on failure, and an empty errorMsg on success.
            userAuth = new UserAuthority();

            DataAccess.Users um = new TelvoNex.DataAccess.Users();
            DataRow dr = um.GetItemFromAlias(loginStr);
            if (dr == null)
            {
                errorMsg = "登陆名不存在！";
                return false;
            }
            else
            {
                string pStr = MyMD5.Encrypt(pwdStr);
                // String == is an exact, case-sensitive ordinal match, so the stored text must
                // equal the MyMD5.Encrypt output character for character.
                if (pStr
                    == dr[ColDefine.ColUsers.Password.ToString()].ToString())
                {
                    userAuth = new UserAuthority(dr);
                    return true;
                }
                else
                {
                    errorMsg = "密码错误";
                    return false;
                }
            }
        }

        public static bool Save(int m_ID,
                    string m_UserName,
                    string m_Password,
                    int m_State,
                    string m_Alias
            )
        {
            DataAccess.Users um = new TelvoNex.DataAccess.Users();
            um.ID = m_ID;
            um.UserName = m_UserName;
            // The password is passed on as given, so for CheckPassword to match later it must
            // already be in the MyMD5.Encrypt form. Authority is always reset to an empty string.
            um.Password = m_Password;
            um.State = m_State;
            um.Alias = m_Alias;
            um.Authority = "";
            um.EditDate = DateTime.Now;

            return um.Save();
        }

        public static DataTable GetAll()
        {
            TelvoNex.DataAccess.Users um = new TelvoNex.DataAccess.Users();
            return um.Select();
        }

        public static DataRow GetSingleRow(int mID)
        {
            TelvoNex.DataAccess.Users um = new TelvoNex.DataAccess.Users();
            return um.Select(mID);
        }

        public static bool Delete(int mID)
        {
            TelvoNex.DataAccess.Users um = new TelvoNex.DataAccess.Users();
            return um.Delete(mID);
        }

    }
}
