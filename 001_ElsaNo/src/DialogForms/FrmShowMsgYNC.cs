/*
 * A fixed-size modal choice box whose title, message and three button captions come from the
 * caller. Each button carries its own DialogResult, so ShowDialog returns Yes, No or Cancel
 * according to the button clicked.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ElsaNo.DialogForms
{
    /// <summary>
    /// 用于显示提示信息并让用户选择"是"、"否"或"取消"的窗口，
    /// 调用时分别返回 DialogResult.Yes、DialogResult.No、DialogResult.Cancel
    /// </summary>
	public class FrmShowMsgYNC : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnY;
        private System.Windows.Forms.Button btnC;
        private System.Windows.Forms.Button btnN;
        private System.Windows.Forms.Label lbMsg;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// The captions are set after InitializeComponent so that they replace the designer
        /// defaults.
        /// </summary>
        public FrmShowMsgYNC(string title, string showMsg, string yes, string no, string cancel)
        {
            InitializeComponent();

            this.Text = title;
            lbMsg.Text = showMsg;
            btnY.Text = yes;
            btnN.Text = no;
            btnC.Text = cancel;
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
		/// <summary>
		/// ControlBox is off, so the three buttons are the visible way to close the box.
		/// </summary>
		private void InitializeComponent()
		{
            this.lbMsg = new System.Windows.Forms.Label();
            this.btnY = new System.Windows.Forms.Button();
            this.btnC = new System.Windows.Forms.Button();
            this.btnN = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbMsg
            // 
            this.lbMsg.Font = new System.Drawing.Font("SimSun", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMsg.ForeColor = System.Drawing.Color.Blue;
            this.lbMsg.Location = new System.Drawing.Point(12, 20);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(308, 20);
            this.lbMsg.TabIndex = 0;
            this.lbMsg.Text = "显示信息";
            this.lbMsg.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnY
            // 
            this.btnY.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnY.Location = new System.Drawing.Point(20, 64);
            this.btnY.Name = "btnY";
            this.btnY.Size = new System.Drawing.Size(84, 23);
            this.btnY.TabIndex = 1;
            this.btnY.Text = "YES";
            // 
            // btnC
            // 
            this.btnC.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnC.Location = new System.Drawing.Point(220, 64);
            this.btnC.Name = "btnC";
            this.btnC.Size = new System.Drawing.Size(84, 23);
            this.btnC.TabIndex = 2;
            this.btnC.Text = "Cancel";
            // 
            // btnN
            // 
            this.btnN.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnN.Location = new System.Drawing.Point(120, 64);
            this.btnN.Name = "btnN";
            this.btnN.Size = new System.Drawing.Size(84, 23);
            this.btnN.TabIndex = 2;
            this.btnN.Text = "NO";
            // 
            // frmShowMsgYNC
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
            this.ClientSize = new System.Drawing.Size(332, 101);
            this.ControlBox = false;
            this.Controls.Add(this.btnC);
            this.Controls.Add(this.btnY);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.btnN);
            this.Font = new System.Drawing.Font("SimSun", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmShowMsgYNC";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmShowMsgYNC";
            this.ResumeLayout(false);
		}
		#endregion
	}
}
