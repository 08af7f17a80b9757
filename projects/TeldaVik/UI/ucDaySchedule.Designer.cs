namespace TeldaVik.UI
{
    partial class ucDaySchedule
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
            this.SuspendLayout();
            // 
            // ucDaySchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucDaySchedule";
            this.Size = new System.Drawing.Size(101, 516);
            this.Load += new System.EventHandler(this.ucDaySchedule_Load);
            this.Enter += new System.EventHandler(this.ucDaySchedule_Enter);
            this.Resize += new System.EventHandler(this.ucDaySchedule_Resize);
            this.ResumeLayout(false);
        }
    }
}
