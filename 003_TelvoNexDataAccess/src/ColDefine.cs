/*
 * Enums whose member names give the column names of five tables, one enum per table.
 */
namespace TelvoNex.FrameWork
{
    /// <summary>
    /// 各表的列名
    /// </summary>
    public class ColDefine
    {
        public enum ColAnnounce { State, EditDate }

        public enum ColLevel1 { ShowNo, State }

        public enum ColLevel2 { ID, Level2Name }

        public enum ColUsers { ID, UserName, Password, State, Alias }

        public enum ColLMessage { State, EditDate }
    }
}
