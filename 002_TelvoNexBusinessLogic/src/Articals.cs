/*
 * Static facade for articles. Most methods create a DataAccess.Articals and forward their
 * arguments unchanged, while SelectEx and SelectSingleEx go through ArticalsFactory with the
 * SelectEx type. Reads therefore come from two data layer queries, plain Select and SelectEx, and
 * a caller must pick the method whose query returns the columns it needs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TelvoNex.DataAccess;
using TelvoNex.BusinessLogic.ArticalsOP;

namespace TelvoNex.BusinessLogic
{
    public class Articals
    {
		/// <summary>
		/// Returns the SelectEx result, the same data access call that the SelectEx method reaches
		/// through the factory, not the plain Select table.
		/// </summary>
		public static DataTable GetAll()
		{
            DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
			return aManager.SelectEx();
		}

		/// <summary>
		/// Uses the plain Select, unlike SelectSingleEx, so its row comes from a different query
		/// than the one SelectSingleEx uses.
		/// </summary>
		public static DataRow GetSingleRow( int mID)
		{
			DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
			return aManager.Select(mID);
		}

		public static bool Delete( int mID)
		{
			DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
			return aManager.Delete(mID);
		}
        public static DataTable SelectAdvance(int counts, int level1ID, int level2ID, string titleStr, string contentStr, string orderString)
        {
            DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
            return aManager.SelectAdvance(counts, level1ID, level2ID, titleStr, contentStr, orderString);
        }
        public static DataTable SelectImgAdvance(int counts, int level1ID, int level2ID)
        {
            DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
            return aManager.SelectImgAdvance(counts, level1ID, level2ID);
        }
        public static void IncreaseHits(int articalID)
        {
            DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
            aManager.IncreaseHits(articalID);
        }
		public static bool Save(int	m_ID,
					string	m_Title,
					string	m_Contents,
					int	m_Level2ID,
					string	m_ImageUrl,
					int	m_Hits,
					int	m_UserID,
					int	m_State
			)
		{
            DataAccess.Articals aManager = new TelvoNex.DataAccess.Articals();
			aManager.ID			=	m_ID;
			aManager.Title		=	m_Title;
			aManager.Contents	=	m_Contents;
			aManager.Level2ID	=	m_Level2ID;
			aManager.ImageUrl	=	m_ImageUrl;
			aManager.Hits		=	m_Hits;
			aManager.UserID		=	m_UserID;
			aManager.State		=	m_State;
			// Hits is written from the argument rather than read back from storage, and EditDate
			// always gets the current local time.
			aManager.EditDate	=	DateTime.Now;
			return aManager.Save();
		}


        public static DataTable SelectEx()
        {
            return ArticalsFactory.Create(ArticalsOperationType.SelectEx).SelectTable();
        }
        public static DataRow SelectSingleEx(int mID)
        {
            return ArticalsFactory.Create(ArticalsOperationType.SelectEx).SelectRow(mID);
        }
    }
}
