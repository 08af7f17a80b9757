using ObviVio;

namespace DorneVex.UI.JPM
{
    partial class frmChildExpandTimelimit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChildExpandTimelimit));
            this.lblExplain = new System.Windows.Forms.Label();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.cmdCancel = new TeldaVik.UI.UIButton();
            this.cmdReserve = new TeldaVik.UI.UIButton();
            this.linkChildLogin = new System.Windows.Forms.LinkLabel();
            this.linkMessenger = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.teldavik_label = new SmoothLabel();
            this.numReservable = new System.Windows.Forms.NumericUpDown();
            this.lblTimeLabels = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ucEasyLanguage1 = new ucEasyLanguage();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numReservable)).BeginInit();
            this.SuspendLayout();
            // 
            // lblExplain
            // 
            resources.ApplyResources(this.lblExplain, "lblExplain");
            this.lblExplain.BackColor = System.Drawing.Color.Transparent;
            this.lblExplain.Name = "lblExplain";
            this.toolTip1.SetToolTip(this.lblExplain, resources.GetString("lblExplain.ToolTip"));
            // 
            // pbLogo
            // 
            resources.ApplyResources(this.pbLogo, "pbLogo");
            this.pbLogo.BackgroundImage = global::DorneVex.Properties.Resources.tlogo;
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.TabStop = false;
            this.toolTip1.SetToolTip(this.pbLogo, resources.GetString("pbLogo.ToolTip"));
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdCancel.BackColor = System.Drawing.Color.DarkSlateGray;
            this.cmdCancel.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdCancel.FlatAppearance.BorderSize = 0;
            this.cmdCancel.ForeColor = System.Drawing.Color.Black;
            this.cmdCancel.IsLightButton = true;
            this.cmdCancel.Name = "cmdCancel";
            this.toolTip1.SetToolTip(this.cmdCancel, resources.GetString("cmdCancel.ToolTip"));
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdReserve
            // 
            resources.ApplyResources(this.cmdReserve, "cmdReserve");
            this.cmdReserve.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cmdReserve.BackColor = System.Drawing.Color.MediumSeaGreen;
            this.cmdReserve.BackColorGradientLower = System.Drawing.Color.Empty;
            this.cmdReserve.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdReserve.FlatAppearance.BorderSize = 0;
            this.cmdReserve.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cmdReserve.IsLightButton = false;
            this.cmdReserve.Name = "cmdReserve";
            this.toolTip1.SetToolTip(this.cmdReserve, resources.GetString("cmdReserve.ToolTip"));
            this.cmdReserve.UseVisualStyleBackColor = false;
            this.cmdReserve.Click += new System.EventHandler(this.cmdReserve_Click);
            // 
            // linkChildLogin
            // 
            resources.ApplyResources(this.linkChildLogin, "linkChildLogin");
            this.linkChildLogin.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.linkChildLogin.BackColor = System.Drawing.Color.Transparent;
            this.linkChildLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkChildLogin.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkChildLogin.Name = "linkChildLogin";
            this.linkChildLogin.TabStop = true;
            this.toolTip1.SetToolTip(this.linkChildLogin, resources.GetString("linkChildLogin.ToolTip"));
            this.linkChildLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkChildLogin_LinkClicked);
            // 
            // linkMessenger
            // 
            resources.ApplyResources(this.linkMessenger, "linkMessenger");
            this.linkMessenger.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            this.linkMessenger.BackColor = System.Drawing.Color.Transparent;
            this.linkMessenger.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkMessenger.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkMessenger.Name = "linkMessenger";
            this.linkMessenger.TabStop = true;
            this.toolTip1.SetToolTip(this.linkMessenger, resources.GetString("linkMessenger.ToolTip"));
            this.linkMessenger.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMessenger_LinkClicked);
            // 
            // teldavik_label
            // 
            resources.ApplyResources(this.teldavik_label, "teldavik_label");
            this.teldavik_label.Hint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            this.teldavik_label.Name = "teldavik_label";
            this.toolTip1.SetToolTip(this.teldavik_label, resources.GetString("teldavik_label.ToolTip"));
            // 
            // numReservable
            // 
            resources.ApplyResources(this.numReservable, "numReservable");
            this.numReservable.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.numReservable.Maximum = new decimal(new int[] {
            34,
            0,
            0,
            0});
            this.numReservable.Name = "numReservable";
            this.toolTip1.SetToolTip(this.numReservable, resources.GetString("numReservable.ToolTip"));
            // 
            // lblTimeLabels
            // 
            resources.ApplyResources(this.lblTimeLabels, "lblTimeLabels");
            this.lblTimeLabels.BackColor = System.Drawing.Color.Transparent;
            this.lblTimeLabels.Name = "lblTimeLabels";
            this.toolTip1.SetToolTip(this.lblTimeLabels, resources.GetString("lblTimeLabels.ToolTip"));
            // 
            // lblTime
            // 
            resources.ApplyResources(this.lblTime, "lblTime");
            this.lblTime.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.lblTime.BackColor = System.Drawing.Color.Transparent;
            this.lblTime.Name = "lblTime";
            this.toolTip1.SetToolTip(this.lblTime, resources.GetString("lblTime.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // ucEasyLanguage1
            // 
            resources.ApplyResources(this.ucEasyLanguage1, "ucEasyLanguage1");
            this.ucEasyLanguage1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ucEasyLanguage1.easyLanguageDescription = "el-jpm-redeem";
            this.ucEasyLanguage1.easyLanguageDescription_1 = "";
            this.ucEasyLanguage1.easyLanguageDescription_2 = "";
            this.ucEasyLanguage1.easyLanguageDescription_3 = "";
            this.ucEasyLanguage1.easyLanguageDescription_4 = "";
            this.ucEasyLanguage1.easyLanguageDescription_5 = "";
            this.ucEasyLanguage1.easyLanguageDescription_6 = "";
            this.ucEasyLanguage1.easyLanguageDescription_7 = "";
            this.ucEasyLanguage1.easyLanguageDescription_8 = "";
            this.ucEasyLanguage1.easyLanguageIndex = 0;
            this.ucEasyLanguage1.Name = "ucEasyLanguage1";
            this.toolTip1.SetToolTip(this.ucEasyLanguage1, resources.GetString("ucEasyLanguage1.ToolTip"));
            // 
            // frmChildExpandTimelimit
            // 
            this.AcceptButton = this.cmdReserve;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = global::DorneVex.Properties.Resources.background;
            this.CancelButton = this.cmdCancel;
            this.ControlBox = false;
            this.Controls.Add(this.ucEasyLanguage1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblTimeLabels);
            this.Controls.Add(this.numReservable);
            this.Controls.Add(this.teldavik_label);
            this.Controls.Add(this.linkMessenger);
            this.Controls.Add(this.linkChildLogin);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdReserve);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.lblExplain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChildExpandTimelimit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmChildExpandTimelimit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numReservable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblExplain;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.PictureBox pbLogo;
        private TeldaVik.UI.UIButton cmdCancel;
        private TeldaVik.UI.UIButton cmdReserve;
        private System.Windows.Forms.LinkLabel linkChildLogin;
        private System.Windows.Forms.LinkLabel linkMessenger;
        private System.Windows.Forms.ToolTip toolTip1;
        private SmoothLabel teldavik_label;
        private System.Windows.Forms.NumericUpDown numReservable;
        private System.Windows.Forms.Label lblTimeLabels;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label label1;
        private ucEasyLanguage ucEasyLanguage1;
    }
}
