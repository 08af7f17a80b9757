namespace TeldaVik.UI
{
    partial class ucToggleHour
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
            this.cmdTime = new System.Windows.Forms.ButtonNP();
            this.SuspendLayout();
            // 
            // cmdTime
            // 
            this.cmdTime.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmdTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdTime.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdTime.Location = new System.Drawing.Point(0, 0);
            this.cmdTime.Margin = new System.Windows.Forms.Padding(0);
            this.cmdTime.Name = "cmdTime";
            this.cmdTime.Size = new System.Drawing.Size(250, 15);
            this.cmdTime.TabIndex = 0;
            this.cmdTime.Click += new System.EventHandler(this.cmd_Click);
            // 
            // ucToggleHour
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdTime);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ucToggleHour";
            this.Size = new System.Drawing.Size(250, 15);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ButtonNP cmdTime;
    }
}
