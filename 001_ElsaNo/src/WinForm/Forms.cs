/*
 * Pairs a child form with its parent and, on construction, sets the child's MdiParent to that
 * parent.
 */
using System.Windows.Forms;

namespace ElsaNo.WinForm
{
	/// <summary>
	/// Summary description for Forms.
	/// </summary>
	public class Forms
	{
		private Form parentForm=null;
		private Form chileForm=null;
		/// <summary>
		/// ç°æ¬Formå®ç°ç±»..ç¨æ¥æ´æ¢çªä½ç±»çè¡¨ç°å½¢å¼...æ´æ¯æMDI(å¤æçªä½ç±»è¡¨ç°å½¢å¼)
		/// </summary>
		/// <param name="parentform">MDIç¶çªä½,å¯ä»¥**null</param>
		/// <param name="childform">æ­£å¯¹çå­çªä½</param>
		public Forms(Form parentform,Form childform)
		{
			this.ParentForm=parentform;
			this.ChileForm=childform;
			// A null parent leaves the child a top-level form. A non-null parent must be an MDI
			// container, or setting MdiParent throws ArgumentException.
			this.ChileForm.MdiParent=this.ParentForm;
		}
		/// <summary>
		/// è·åæè®¾å®æ¬ç±»ä¸ç¶çªä½,å¯ä»¥**null
		/// </summary>
		public Form ParentForm
		{
			get
			{
				return this.parentForm;
			}
			set
			{
				this.parentForm=value;
			}
		}
		/// <summary>
		/// è·åæè®¾å®æ¬ç±»æå®çå­çªä½
		/// </summary>
		public Form ChileForm
		{
			get
			{
				return this.chileForm;
			}
			set
			{
				this.chileForm=value;
			}
		}
	}
}
