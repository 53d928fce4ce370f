/*
 * Keeps a list of parent/child form pairs, so that asking for a child window again brings the
 * existing one forward instead of opening a copy. ShowForm calls GetForm, which either swaps in
 * the stored pair or registers the new one, and then shows or activates the child. Close only
 * drops a matching pair from the list.
 */
using System;
using System.Windows.Forms;
using System.Collections;


namespace ElsaNo.WinForm
{
	/// <summary>
	/// çªä½æ¡æ¶çç¶é,å­é¨çªä½å¯ä»¥ä»»æå°åéåå¨FormListç±»ä¸­ç®¡ç
	/// Summary description for FormList.
	/// </summary>
	public class FormList 
	{
		private ArrayList FormArray=new ArrayList();
		/// <summary>
		/// æé å½æ°
		/// </summary>
		public FormList()
		{
		}
		/// <summary>
		/// æ·»å çªä½å°éå
		/// </summary>
		/// <param name="forms">ElsaNo.WinForm.Forms ç±»çä¸ä¸ªå®ä¾</param>
		public void Add(ElsaNo.WinForm.Forms forms)
		{
			this.FormArray.Add(forms);
		}
		/// <summary>
		/// ä»éådç§»é¤çªä½
		/// </summary>
		/// <param name="forms">ElsaNo.WinForm.Forms ç±»çä¸ä¸ªå®ä¾</param>
		public void Remove(ElsaNo.WinForm.Forms forms)
		{
			this.FormArray.Remove(forms);
		}
		/// <summary>
		/// ç±»æ¾ä¸åçªä½
		/// </summary>
		/// <param name="form">ElsaNo.WinForm.Forms ç±»çä¸ä¸ªå®ä¾ï¼
		/// å½FormListä¸­æè¯¥å®ä¾æ¶ï¼ä¼è¿åfalseï¼å¦åä¼æå°æ°æå»ºçå®ä¾ä¼ å¥ctrï¼å¹¶è¿åtrue</param>
		/// <param name="isNew">æ¯å¦ä¸ºæ°å»ºç¬¬ä¸ä¸ªçªä½</param>
		public void GetForm(ref ElsaNo.WinForm.Forms form,out bool isNew)
		{
			Forms fs=null;
			isNew=true;
			//å¤ææ¯å¦å­å¨çªä½
			if (this.FormArray.Count<=0)
			{
				Add(form);
				isNew=true;
				return ;
			}
			bool isfind=false;
			foreach (object obj in FormArray)
			{
				fs=(ElsaNo.WinForm.Forms)obj;
				// A stored pair matches when both forms have the same runtime types and texts and
				// the children have equal Tags.
				if(fs.ParentForm.GetType()==form.ParentForm.GetType()
					&&fs.ChileForm.GetType()==form.ChileForm.GetType()
					&&Equals(fs.ChileForm.Tag,form.ChileForm.Tag)
					&&fs.ChileForm.Text==form.ChileForm.Text
					&&fs.ParentForm.Text==form.ParentForm.Text)
				{
					// The caller's reference now points at the stored pair, so the instance it
					// passed in is dropped without being shown.
					form=fs;
					isfind=true;
					isNew=false;
					break;
				}
			}
			if(!isfind)
			{
				Add(form);
				isNew=true;
			}
		}
		/// <summary>
		/// ç±»æ¾ä¸åæ ä¸åªçªä½
		/// </summary>
		/// <param name="form"></param>
		public void ShowForm(ref Forms form)
		{
			bool isNew=false;
			this.GetForm(ref form,out isNew);
			if(isNew)
				form.ChileForm.Show();
			else
				form.ChileForm.Activate();
		}
		/// <summary>
		/// æ ¹æ®Formsç±»çå®ä¾è¿éåªä¸ªçªä½æ¶ï¼è½èªå¨éæ¯çªä½ï¼å¹¶ä»éåéç§»é¤ã
		/// </summary>
		/// <param name="form">éè¦å³é­çªä½çFormså®ä¾</param>
		public void Close(Forms form)
		{
			Forms fs=null;
			//å¤ææ¯å¦å­å¨çªä½
			if (this.FormArray.Count<=0)
			{
				return ;
			}
			bool isfind=false;
			foreach (object obj in FormArray)
			{
				fs=(ElsaNo.WinForm.Forms)obj;
				// Compares as GetForm does, removes only the first match, and never closes or
				// disposes the form itself.
				if(form.ParentForm!=null && form.ChileForm!=null)
				{
					if (fs.ParentForm.GetType()==form.ParentForm.GetType()
						&&fs.ChileForm.GetType()==form.ChileForm.GetType()
						&&Equals(fs.ChileForm.Tag,form.ChileForm.Tag)
						&&fs.ChileForm.Text==form.ChileForm.Text
						&&fs.ParentForm.Text==form.ParentForm.Text)
					{
						isfind=true;
						break;
					}
				}
			}
			if(isfind)
			{
				Remove(fs);
			}
		}
	}
}
