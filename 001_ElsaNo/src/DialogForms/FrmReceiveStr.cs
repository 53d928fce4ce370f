/*
 * Asks the user for one line of text in a modal box and hands the trimmed result back through
 * _ReceiveString. The OK and Cancel buttons set DialogResult, and the Closing handler then decides
 * the outcome. OK with blank text is refused and the box stays open, while OK with text stores
 * that text trimmed. Any other close stores an empty string, unless the four-argument constructor
 * disabled cancelling, in which case the close is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ElsaNo.DialogForms
{
    /// <summary>
    /// 用于显示对话框，接收用户提示后其返回的信息
    /// 使用举例:
    /// FrmReceiveStr inputDlg=new FrmReceiveStr("返回信息","请输入 '应用模块'");
    /// if(inputDlg.ShowDialog()==DialogResult.OK)
    ///     this.txt返回模块.Text = inputDlg._ReceiveString;
    /// </summary>
	public class FrmReceiveStr : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button CmdOK;
        private System.Windows.Forms.Button CmdCancel;
        private System.Windows.Forms.Label lbMsg;
        private System.Windows.Forms.TextBox txtReturnmsg;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stays null until the Closing handler accepts a close.
        /// </summary>
        private string ReceiveString;
        private bool isAllowCancel = true;

        public FrmReceiveStr(string title, string msg)
		{		
			InitializeComponent();

            this.Text = title;
            lbMsg.Text = msg;
 		}
        /// <summary>
        /// Passing false for _isAllowCancel hides the Cancel button, and the Closing handler then
        /// refuses every close except an OK with non-blank text.
        /// </summary>
        public FrmReceiveStr(string title, string msg, string defaultMsg, bool _isAllowCancel)
        {
            InitializeComponent();

            this.Text = title;
            lbMsg.Text = msg;
            txtReturnmsg.Text = defaultMsg;
            isAllowCancel = _isAllowCancel;
            CmdCancel.Visible = isAllowCancel;
        }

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
		private void InitializeComponent()
		{
            this.lbMsg = new System.Windows.Forms.Label();
            this.CmdOK = new System.Windows.Forms.Button();
            this.CmdCancel = new System.Windows.Forms.Button();
            this.txtReturnmsg = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lbMsg
            // 
            this.lbMsg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMsg.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(192)));
            this.lbMsg.Location = new System.Drawing.Point(24, 8);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(272, 32);
            this.lbMsg.TabIndex = 0;
            this.lbMsg.Text = "提示";
            this.lbMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CmdOK
            // 
            this.CmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CmdOK.Location = new System.Drawing.Point(128, 88);
            this.CmdOK.Name = "CmdOK";
            this.CmdOK.Size = new System.Drawing.Size(64, 23);
            this.CmdOK.TabIndex = 1;
            this.CmdOK.Text = "确定(&O)";
            // 
            // CmdCancel
            // 
            this.CmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CmdCancel.Location = new System.Drawing.Point(232, 88);
            this.CmdCancel.Name = "CmdCancel";
            this.CmdCancel.Size = new System.Drawing.Size(64, 23);
            this.CmdCancel.TabIndex = 1;
            this.CmdCancel.Text = "取消(&C)";
            // 
            // txtReturnmsg
            // 
            this.txtReturnmsg.Location = new System.Drawing.Point(24, 53);
            this.txtReturnmsg.Name = "txtReturnmsg";
            this.txtReturnmsg.Size = new System.Drawing.Size(272, 23);
            this.txtReturnmsg.TabIndex = 2;
            this.txtReturnmsg.Text = "";
            // 
            // frmReceiveStr
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
            this.ClientSize = new System.Drawing.Size(322, 119);
            this.ControlBox = false;
            this.Controls.Add(this.txtReturnmsg);
            this.Controls.Add(this.CmdOK);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.CmdCancel);
            this.Font = new System.Drawing.Font("宋体", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmReceiveStr";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "返回信息";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmReceiveStr_Closing);
            this.ResumeLayout(false);
		}
		#endregion

        public string _ReceiveString
        {
            get { return ReceiveString; }
        }

        private void frmReceiveStr_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // Whitespace-only input trims to an empty string and counts as blank.
                if (txtReturnmsg.Text.Trim() == "")
                {
                    MessageBox.Show("点击确定前,请先填写内容");
                    txtReturnmsg.Focus();
                    // Cancelling the close keeps the form open, with focus moved to the text box
                    // for another try.
                    e.Cancel = true;
                }
                else ReceiveString = txtReturnmsg.Text.Trim();
            }
            else
            {
                if (!isAllowCancel) 
                {
                    MessageBox.Show("不允许取消!");
                    e.Cancel = true;
                }
                else
                {
                    ReceiveString = "";
                }
            }
        }

	}
}
