/*
 * Article read strategies. The abstract base reads through the data layer's Select, ArticalsTable
 * keeps that, and ArticalsEx1 overrides both reads to use SelectEx instead. Each call creates its
 * own data access object.
 */
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;

namespace TelvoNex.BusinessLogic.ArticalsOP
{
    internal abstract class ArticalsFramework
    {
        public virtual DataTable SelectTable()
        {
            DataAccess.Articals am = new DataAccess.Articals();
            return am.Select();
        }

        public virtual DataRow SelectRow(int m_ID)
        {
            DataAccess.Articals am = new DataAccess.Articals();
            return am.Select(m_ID);
        }
    }

    internal class ArticalsTable : ArticalsFramework
    { 
        //just inherance member methods
    }

    internal class ArticalsEx1 : ArticalsFramework
    {
        /// <summary>
        /// Explicitly chains to the base parameterless constructor; ArticalsFramework declares
        /// none, so the implicit one runs.
        /// </summary>
        public ArticalsEx1()
            : base() { }

        public override DataTable SelectTable()
        {
            DataAccess.Articals am = new DataAccess.Articals();
            return am.SelectEx();
        }

        public override DataRow SelectRow(int m_ID)
        {
            DataAccess.Articals am = new DataAccess.Articals();
            return am.SelectEx(m_ID);
        }
    }

}
