/*
 * Draws one day as a column of seven stacked label rows: morning night, usable time, school,
 * usable time, a second blocker, usable time and evening night, each sized in proportion to its
 * minutes. The activate methods parse time strings into minute counts and pass them to
 * setRowSizeMinutes, which stores each count in blockSizes and sets the matching row height. Later
 * calls read counts stored by earlier ones, so activateNight must run before activateSchool, and
 * activateSchool before activateBlocker2. Clicks on the inner labels are raised again as this
 * control's own Click.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TeldaVik.UI
{
    public partial class ucRestrictionsForDay : UserControl
    {
        public event EventHandler<EventArgs> OnConfigure;

        /// <summary>
        /// Each value is both the row index in tableLayout and the index into blockSizes, so the
        /// order must match the designer's rows 0 to 6.
        /// </summary>
        protected enum BlockPosType
        {
            NightEnd,
            Avail1,
            School,
            Avail2,
            OtherBlocker,
            Avail3,
            NightStart
        }

        /// <summary>
        /// Minutes per row, indexed by BlockPosType, kept so later calls can work out the gaps
        /// between blocks.
        /// </summary>
        private int[] blockSizes;

        public ucRestrictionsForDay()
        {
            // Created before InitializeComponent and DefaultSetup because DefaultSetup writes to
            // it through setRowSizeMinutes.
            blockSizes = new int[7];

            InitializeComponent();
            DefaultSetup();

            // Only two levels get the handler, which covers the table and its labels.
            foreach (Control c in this.Controls)
            {
                c.Click += Control_Click;
                foreach (Object o in c.Controls)
                {
                    (o as Control).Click += Control_Click;
                }
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            // Raising the click here means a Click subscriber on this control also receives clicks
            // on any label.
            this.OnClick(e);
        }

        private void DefaultSetup()
        {
            Color neutralColor = Color.FromArgb(231, 243, 242);
            Color blockColor = Color.FromArgb(17, 179, 165);

            lblAvail1.BackColor = neutralColor;
            lblAvail2.BackColor = neutralColor;
            lblAvail3.BackColor = neutralColor;
            lblBlock1.BackColor = blockColor;
            lblBlock2.BackColor = blockColor;
            lblNightStart.BackColor = blockColor;
            lblNightEnd.BackColor = blockColor;

            // Night comes first because activateSchool reads the NightEnd and NightStart minutes.
            activateNight("21:00", "07:00");
            activateSchool("08:00", "13:00");

            setRowSizeMinutes(BlockPosType.OtherBlocker, 0);
            setRowSizeMinutes(BlockPosType.Avail3, 0);

            lblBlock2.Visible = false;
            lblAvail3.Visible = false;
        }

        private int toMinutes(DateTime dt)
        {
            return dt.Hour * 60 + dt.Minute;
        }

        private int toMinutes(TimeSpan ts)
        {
            return ts.Hours * 60 + ts.Minutes;
        }

        private float minutesToPercent(int minutes)
        {
            if (minutes == 0) return 0;
            // Percent rows share the panel by their ratio, so dividing by 3600 rather than 1440
            // keeps proportions intact. Example: 420 minutes gives 11.67.
            return (float)((minutes * 1.0) / 3600F *100F);
        }

        public DayOfWeek dayOfWeek { get; set; }

        public void activateNight(string from, string till)
        {
            try
            {
                lblNightStart.Text = "Nacht ab\n" + from;
                lblNightEnd.Text = "Nacht bis\n" + till;

                DateTime fromTime = DateTime.Parse(from);
                // Example: from 21:00 is 1260 minutes, leaving 180 minutes until midnight for the
                // NightStart row.
                TimeSpan untilMidnight = TimeSpan.FromMinutes(24*60).Subtract(TimeSpan.FromMinutes(fromTime.Hour * 60 + fromTime.Minute));

                DateTime tillTime = DateTime.Parse(till);
                int tillMinutes = toMinutes(tillTime);
                int fromMinutes = toMinutes(untilMidnight);

                setRowSizeMinutes(BlockPosType.NightEnd, tillMinutes);
                setRowSizeMinutes(BlockPosType.NightStart, fromMinutes);
            }
            catch (Exception ex)
            {
                // Parse errors are swallowed here, and the label texts set above already show the
                // new strings even though the row sizes keep their old values.
                string msg = ex.Message;
            }
        }

        public void activateSchool(string from, string till)
        {
            try { 
                // An empty from or till means no school, so the whole day between the nights
                // becomes one usable row.
                bool doSchool = from != "" && till != "";
                int availSize = 0;

                if (doSchool)
                {
                    // With the defaults, 08:00 is 480 minutes, and subtracting a 420-minute night
                    // end leaves 60 usable minutes.
                    availSize = toMinutes(DateTime.Parse(from)) - blockSizes[(int)BlockPosType.NightEnd];
                    setRowSizeMinutes(BlockPosType.Avail1, availSize);

                    TimeSpan diff = DateTime.Parse(till).Subtract(DateTime.Parse(from));
                    // 08:00 to 13:00 gives 300 minutes, and the next row then gets 1440 - 180 -
                    // 780 = 480.
                    setRowSizeMinutes(BlockPosType.School, toMinutes(diff));
                    // The second usable block runs from the end of school to the night start.
                    setRowSizeMinutes(BlockPosType.Avail2, 60*24 - blockSizes[(int)BlockPosType.NightStart] - toMinutes(DateTime.Parse(till)));

                    lblBlock1.Text = "Schule\n" + from + " bis " + till;
                    lblBlock1.Visible = true;
                }
                else
                {
                    availSize = 60*24 - blockSizes[(int)BlockPosType.NightEnd] - blockSizes[(int)BlockPosType.NightStart];
                    setRowSizeMinutes(BlockPosType.School, 0);
                    setRowSizeMinutes(BlockPosType.Avail2, 0);
                    lblBlock1.Visible = false;
                }

                // In the school branch this repeats the Avail1 size, and it is the only place the
                // no-school branch applies it.
                setRowSizeMinutes(BlockPosType.Avail1, availSize);
            }
            catch (Exception ex) {
                string msg = ex.Message;
            }
        }

        public void activateBlocker2(string from, string till)
        {
            try
            {
                // As with school, an empty from or till removes the blocker and returns its time
                // to the second usable row.
                bool doBlocker2 = from != "" && till != "";

                if (doBlocker2)
                {
                    // This uses the stored rows up to the end of school, so activateSchool must run
                    // before it.
                    int availSize = toMinutes(DateTime.Parse(from)) - blockSizes[(int)BlockPosType.NightEnd] - blockSizes[(int)BlockPosType.Avail1] - blockSizes[(int)BlockPosType.School];
                    // Example with the defaults and a 15:00 to 16:00 blocker: 900 - 420 - 60 - 300
                    // leaves 120 usable minutes after school.
                    setRowSizeMinutes(BlockPosType.Avail2, availSize);

                    TimeSpan diff = DateTime.Parse(till).Subtract(DateTime.Parse(from));
                    setRowSizeMinutes(BlockPosType.OtherBlocker, toMinutes(diff));
                    // The third usable row runs from the blocker end to the night start: 1440 -
                    // 180 - 960 = 300.
                    setRowSizeMinutes(BlockPosType.Avail3, 60*24 - blockSizes[(int)BlockPosType.NightStart] - toMinutes(DateTime.Parse(till)));

                    lblBlock2.Text = "Blockiert\n" + from + " bis " + till;
                    lblBlock2.Visible = true;
                    lblAvail3.Visible = true;
                }
                else
                {
                    // The second usable block runs again from the end of school to the night start.
                    setRowSizeMinutes(BlockPosType.Avail2, 60*24 - blockSizes[(int)BlockPosType.NightStart] - blockSizes[(int)BlockPosType.NightEnd] - blockSizes[(int)BlockPosType.Avail1] - blockSizes[(int)BlockPosType.School]);
                    setRowSizeMinutes(BlockPosType.OtherBlocker, 0);
                    setRowSizeMinutes(BlockPosType.Avail3, 0);
                    lblBlock2.Visible = false;
                    lblAvail3.Visible = false;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        public void Reload()
        {
            // OnConfigure is raised only while the control is visible, so a hidden day column
            // skips it.
            if (Visible)
            {
                OnConfigure?.Invoke(this, new EventArgs());
            }
        }

        protected void setRowSizeMinutes(BlockPosType row, int sizeInMinutes)
        {
            // A count of zero switches the row to an absolute height of 0, so it collapses instead
            // of taking a share of the panel.
            if (sizeInMinutes > 0)
            {
                tableLayout.RowStyles[(int)row].SizeType = SizeType.Percent;
            }
            else
            {
                tableLayout.RowStyles[(int)row].SizeType = SizeType.Absolute;
            }

            float sizePercentage = minutesToPercent(sizeInMinutes);
            tableLayout.RowStyles[(int)row].Height = sizePercentage;

            // Stored after the row update so later activate calls can subtract it.
            blockSizes[(int)row] = sizeInMinutes;
        }

        private void ucRestrictionsForDay_Load(object sender, EventArgs e)
        {

        }
    }
}
