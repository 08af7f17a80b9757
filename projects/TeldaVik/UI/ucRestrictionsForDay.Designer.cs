namespace TeldaVik.UI
{
    partial class ucRestrictionsForDay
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
            this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblNightEnd = new System.Windows.Forms.Label();
            this.lblAvail1 = new System.Windows.Forms.Label();
            this.lblBlock1 = new System.Windows.Forms.Label();
            this.lblAvail2 = new System.Windows.Forms.Label();
            this.lblBlock2 = new System.Windows.Forms.Label();
            this.lblAvail3 = new System.Windows.Forms.Label();
            this.lblNightStart = new System.Windows.Forms.Label();
            this.tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout
            // 
            this.tableLayout.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayout.ColumnCount = 1;
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout.Controls.Add(this.lblNightEnd, 0, 0);
            this.tableLayout.Controls.Add(this.lblAvail1, 0, 1);
            this.tableLayout.Controls.Add(this.lblBlock1, 0, 2);
            this.tableLayout.Controls.Add(this.lblAvail2, 0, 3);
            this.tableLayout.Controls.Add(this.lblBlock2, 0, 4);
            this.tableLayout.Controls.Add(this.lblAvail3, 0, 5);
            this.tableLayout.Controls.Add(this.lblNightStart, 0, 6);
            this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayout.Location = new System.Drawing.Point(0, 0);
            this.tableLayout.Name = "tableLayout";
            this.tableLayout.RowCount = 7;
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayout.Size = new System.Drawing.Size(100, 460);
            this.tableLayout.TabIndex = 1;
            // 
            // lblNightEnd
            // 
            this.lblNightEnd.BackColor = System.Drawing.Color.DarkOliveGreen;
            this.lblNightEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNightEnd.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblNightEnd.Location = new System.Drawing.Point(1, 1);
            this.lblNightEnd.Margin = new System.Windows.Forms.Padding(0);
            this.lblNightEnd.Name = "lblNightEnd";
            this.lblNightEnd.Size = new System.Drawing.Size(98, 95);
            this.lblNightEnd.TabIndex = 0;
            this.lblNightEnd.Text = "Nacht bis 06:00";
            this.lblNightEnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvail1
            // 
            this.lblAvail1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.lblAvail1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAvail1.Location = new System.Drawing.Point(1, 97);
            this.lblAvail1.Margin = new System.Windows.Forms.Padding(0);
            this.lblAvail1.Name = "lblAvail1";
            this.lblAvail1.Size = new System.Drawing.Size(98, 71);
            this.lblAvail1.TabIndex = 1;
            this.lblAvail1.Text = "Nutzbar";
            this.lblAvail1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBlock1
            // 
            this.lblBlock1.BackColor = System.Drawing.Color.DarkOliveGreen;
            this.lblBlock1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBlock1.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblBlock1.Location = new System.Drawing.Point(1, 169);
            this.lblBlock1.Margin = new System.Windows.Forms.Padding(0);
            this.lblBlock1.Name = "lblBlock1";
            this.lblBlock1.Size = new System.Drawing.Size(98, 71);
            this.lblBlock1.TabIndex = 2;
            this.lblBlock1.Text = "Schule \r\n08:00 - 13:00";
            this.lblBlock1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAvail2
            // 
            this.lblAvail2.BackColor = System.Drawing.Color.YellowGreen;
            this.lblAvail2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAvail2.Location = new System.Drawing.Point(1, 241);
            this.lblAvail2.Margin = new System.Windows.Forms.Padding(0);
            this.lblAvail2.Name = "lblAvail2";
            this.lblAvail2.Size = new System.Drawing.Size(98, 118);
            this.lblAvail2.TabIndex = 3;
            this.lblAvail2.Text = "Nutzbar";
            this.lblAvail2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBlock2
            // 
            this.lblBlock2.BackColor = System.Drawing.Color.DarkOliveGreen;
            this.lblBlock2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBlock2.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblBlock2.Location = new System.Drawing.Point(1, 360);
            this.lblBlock2.Margin = new System.Windows.Forms.Padding(0);
            this.lblBlock2.Name = "lblBlock2";
            this.lblBlock2.Size = new System.Drawing.Size(98, 1);
            this.lblBlock2.TabIndex = 2;
            this.lblBlock2.Text = "Sonstiger \r\n15:00 - 16:00";
            this.lblBlock2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBlock2.Visible = false;
            // 
            // lblAvail3
            // 
            this.lblAvail3.BackColor = System.Drawing.Color.YellowGreen;
            this.lblAvail3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAvail3.Location = new System.Drawing.Point(1, 361);
            this.lblAvail3.Margin = new System.Windows.Forms.Padding(0);
            this.lblAvail3.Name = "lblAvail3";
            this.lblAvail3.Size = new System.Drawing.Size(98, 1);
            this.lblAvail3.TabIndex = 3;
            this.lblAvail3.Text = "Nutzbar";
            this.lblAvail3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAvail3.Visible = false;
            // 
            // lblNightStart
            // 
            this.lblNightStart.BackColor = System.Drawing.Color.DarkOliveGreen;
            this.lblNightStart.CausesValidation = false;
            this.lblNightStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNightStart.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblNightStart.Location = new System.Drawing.Point(1, 362);
            this.lblNightStart.Margin = new System.Windows.Forms.Padding(0);
            this.lblNightStart.Name = "lblNightStart";
            this.lblNightStart.Size = new System.Drawing.Size(98, 97);
            this.lblNightStart.TabIndex = 4;
            this.lblNightStart.Text = "Nacht ab \r\n21:00";
            this.lblNightStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucRestrictionsForDay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayout);
            this.Name = "ucRestrictionsForDay";
            this.Size = new System.Drawing.Size(100, 460);
            this.Load += new System.EventHandler(this.ucRestrictionsForDay_Load);
            this.tableLayout.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayout;
        private System.Windows.Forms.Label lblNightEnd;
        private System.Windows.Forms.Label lblAvail1;
        private System.Windows.Forms.Label lblBlock1;
        private System.Windows.Forms.Label lblAvail2;
        private System.Windows.Forms.Label lblBlock2;
        private System.Windows.Forms.Label lblAvail3;
        private System.Windows.Forms.Label lblNightStart;
    }
}
