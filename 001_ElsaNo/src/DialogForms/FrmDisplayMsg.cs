/*
 * Shows text in a read-only, resizable dialog whose lines can be written to a text file. Each
 * constructor builds the designer controls first and then turns its input into a string array for
 * rtbMsg.Lines. Save reads those lines back and writes one per line to the file the user picks.
 * Close or Escape dismisses the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace ElsaNo.DialogForms
{
	/// <summary>
	/// æ¾ç¤ºä¿¡æ¯çæ¶æ¯ç±»,å¯ä¾ç¨åºåè°è¯ç¨ã
	/// </summary>
	public class FrmDisplayMsg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox rtbMsg;
		private System.Windows.Forms.Button CmdSave;
		private System.Windows.Forms.Button CmdClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region æå®ç±»è½½å¥ååä¿¡æ¯ç±»å
		/// <summary>
		/// å¯ä»¥å®ç°åç±»åä¸çä¸åèµæºæ»å¨æ¾ç¤ºï¼è½½å¥åç§»æ°ç»ç¨ä»¥æ¾ç¤ºã
		/// </summary>
		/// <param name="TitleName">æ¾ç¤ºä¿¡æ¯çèå¯¹è¯æ¡çæ é¢</param>
		/// <param name="msg">è¾å¥çå­ç¬¦ä¸²æ°ç»</param>
		public FrmDisplayMsg(string TitleName,string[] msg)
		{
			// InitializeComponent must run first in every constructor, because rtbMsg is null
			// until it creates the control.
			InitializeComponent();
			this.Text=TitleName;
			rtbMsg.Lines=msg;
		}
		/// <summary>
		/// å¯ä»¥æ¾ç¤ºåæ¡å­ç¬¦ç©ºæ ¼ä»¥å¤çä¿¡æ¯
		/// </summary>
		/// <param name="TitleName">æ¾ç¤ºä¿¡æ¯çèå¯¹è¯æ¡çæ é¢</param>
		/// <param name="msg">è¾å¥çå­ç¬¦ä¸²,å¯ä»¥æ¯å¢è¡å½¢å¼,å³ä¸­é´å¸¦"\n"</param>
		public FrmDisplayMsg(string TitleName,string msg)
		{
			InitializeComponent();
			this.Text=TitleName;
			// The whole string goes in as one element; newline characters inside it still display
			// as separate lines.
			rtbMsg.Lines=new string[]{msg};
		}
		/// <summary>
		/// ArrayListçè½½å¥
		/// </summary>
		public FrmDisplayMsg(string TitleName,ArrayList arrayList)
		{
			InitializeComponent();
			this.Text=TitleName;
			string[] appstr=new string[arrayList.Count];
			for(int i=0;i<arrayList.Count;i++)
			{
				// Each item is cast to string, so a non-string element throws
				// InvalidCastException.
				appstr[i]=(string)arrayList[i];
			}
			rtbMsg.Lines=appstr;
		}
		/// <summary>
		/// å¯ä»¥å®ç°æ ¼å¼æ®éå­ç¬¦ä¸²ã(å¤å)ç±»åä¸çä¸åèµæºæ»å¨æ¾ç¤º
		/// </summary>
		/// <param name="TitleName">æ¾ç¤ºä¿¡æ¯çèå¯¹è¯æ¡çæ é¢</param>
		/// <param name="titleMsg">è¾å¥çæ ¼å¼æ®éå­ç¬¦ä¸²</param>
		/// <param name="msg">åç§'è½½å¥åç§?</param>
		public FrmDisplayMsg(string TitleName,string[] titleMsg,string[] msg)
		{
			InitializeComponent();
			this.Text=TitleName;
			string[] appstr=new string[titleMsg.Length+msg.Length];
			int i;
			for(i=0;i<titleMsg.Length;i++)
			{
				appstr[i]=titleMsg[i];
			}
			// Places msg after the header lines. With 2 titleMsg lines and 3 msg lines, appstr has
			// 5 slots and msg[0] lands at index 2.
			int titleCount=titleMsg.Length;
			for(i=titleCount;i<appstr.Length;i++)
			{
				appstr[i]=msg[i-titleCount];
			}
			rtbMsg.Lines=appstr;
		}
		#endregion æå®ç±»è½½å¥ååä¿¡æ¯ç±»å
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rtbMsg = new System.Windows.Forms.RichTextBox();
			this.CmdSave = new System.Windows.Forms.Button();
			this.CmdClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rtbMsg
			// 
			this.rtbMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbMsg.AutoSize = true;
			this.rtbMsg.Location = new System.Drawing.Point(8, 8);
			this.rtbMsg.Name = "rtbMsg";
			this.rtbMsg.ReadOnly = true;
			this.rtbMsg.Size = new System.Drawing.Size(372, 224);
			this.rtbMsg.TabIndex = 2;
			this.rtbMsg.Text = "";
			// 
			// CmdSave
			// 
			this.CmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.CmdSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.CmdSave.Location = new System.Drawing.Point(64, 241);
			this.CmdSave.Name = "CmdSave";
			this.CmdSave.Size = new System.Drawing.Size(75, 24);
			this.CmdSave.TabIndex = 1;
			this.CmdSave.Text = "保存(&S)";
			this.CmdSave.Click += new System.EventHandler(this.CmdSave_Click);
			// 
			// CmdClose
			// 
			this.CmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.CmdClose.Location = new System.Drawing.Point(216, 241);
			this.CmdClose.Name = "CmdClose";
			this.CmdClose.Size = new System.Drawing.Size(75, 24);
			this.CmdClose.TabIndex = 0;
			this.CmdClose.Text = "关闭(&C)";
			this.CmdClose.Click += new System.EventHandler(this.CmdClose_Click);
			// 
			// FrmDisplayMsg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.CancelButton = this.CmdClose;
			this.ClientSize = new System.Drawing.Size(392, 270);
			this.Controls.Add(this.CmdSave);
			this.Controls.Add(this.rtbMsg);
			this.Controls.Add(this.CmdClose);
			this.Font = new System.Drawing.Font("宋体", 10F);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.Name = "frmReturnMsg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmReturnMsg";
			this.ResumeLayout(false);

		}
		#endregion
		#region äºä»¶å¤ç
		private void CmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void CmdSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog outDialog=new SaveFileDialog();
			outDialog.DefaultExt=".txt";
			outDialog.Filter="文本文件(*.txt)|*.txt";
			outDialog.Title="保存信息到：";
			// Nothing is written unless the user confirms with OK; an existing file of that name
			// is overwritten.
			if(outDialog.ShowDialog()==DialogResult.OK)
			{
				System.IO.StreamWriter sw=new System.IO.StreamWriter(outDialog.FileName);
				for(int i=0;i<rtbMsg.Lines.Length;i++)
				{
					sw.WriteLine(rtbMsg.Lines[i]);
				}
				sw.Close();
			}
		}
		#endregion
	}
}
