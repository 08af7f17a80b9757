using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TeldaVik.UI
{
    public partial class ucDaySchedule : UserControl
    {
        /// <summary>
        /// Keyed by hour 0 to 23 and filled only by InitializeDayToggles.
        /// </summary>
        protected Dictionary<int, ucToggleHour> hours;
        public event EventHandler<EventArgs> OnConfigure;
        public event EventHandler<EventArgs> OnChange;

        /// <summary>Enables the high contrast mode barrier free mode 
        /// for this user control.</summary>
        /// <param name="highContrast">Enables the high contrast schema.
        /// </param>
        protected bool highContrast { get; set; } = false;

        /// <summary>
        /// Enables the barrier free mode, that interferes the
        /// normal use of this control.
        /// </summary>
        /// <param name="highContrast">Enables or disables
        /// the high contrast mode, that sets the look of
        /// active buttons.</param>
        public void switchToAccessibilityMode(bool highContrast=false)
        {
            // Only stores the flag. Toggles built later by InitializeDayToggles pick it up, and
            // existing toggles are left as they are.
            this.highContrast = highContrast;
        }

        /// <summary>Gets or sets the text for accessibility, describing
        /// the availability status of a day in a day schedule.</summary>
        /// <remarks>Affects the text of accessible button that toggles
        /// the availability of the particular hour on a day.</remarks>
        public string dayScheduleText { get; set; }

        /// <summary>Gets or sets the tool tip element for showing
        /// description of this element for visually impaired usage
        /// with accessibility features.</summary>
        public ToolTip toolTip { get; set; }

        /// <summary>
        /// Forwards any hour change with this day control as the sender, so listeners never see the
        /// individual toggle.
        /// </summary>
        private void Control_Change(object sender, EventArgs e)
        {
            if(OnChange!=null)
                OnChange(this, new EventArgs());
        }

        public ucDaySchedule()
        {
            hours = new Dictionary<int, ucToggleHour>();
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the day toggles.
        /// </summary>
        public void InitializeDayToggles()
        {
            // Call once, after size, toolTip, dayScheduleText and highContrast are set. A second
            // call throws because the keys 0 to 23 already exist.
            int left = 0;
            int top = 0;
            int hourHeight = Height / 24;
            int hourWidth = Width;
            for(int i = 0; i < 24; i++)
            {
                ucToggleHour uc = new ucToggleHour();
                uc.toolTip = toolTip;
                uc.dayScheduleText = dayScheduleText;
                uc.Width = hourWidth;
                uc.Height = hourHeight;
                uc.Left = left;
                uc.Top = top + (i * uc.Height);
                uc.Hour = i;
                uc.Name = "hourToggle" + i;
                uc.Checked = true; // default
                // Subscribed after Hour and Checked are set, so building the toggles raises no
                // OnChange on this control.
                uc.OnChange += Control_Change;
                uc.TabStop = true;
                uc.TabIndex = i + 1;
                hours.Add(i, uc);
                if (highContrast)
                {
                    uc.switchToAccessibilityMode(highContrast);
                }
                Controls.Add(uc);
            }
        }

        /// <summary>
        /// Gets or Sets the day of the week.
        /// </summary>
        public DayOfWeek dayOfWeek { get; set; }

        /// <summary>
        /// Throws KeyNotFoundException for hours outside 0 to 23, or before the toggles exist.
        /// </summary>
        public void setHour(int hour, bool mode)
        {
            this.hours[hour].Checked = mode;
        }

        public bool getHour(int hour)
        {
            return hours[hour].Checked;
        }

        public void Reload()
        {
            if(Visible)
                OnConfigure?.Invoke(this, new EventArgs());
            foreach(object c in Controls)
            {
                if(c is ucToggleHour)
                {
                    ucToggleHour hour = (ucToggleHour)c;
                    hour.dayScheduleText = this.dayScheduleText;
                    // Re-assigning Hour rebuilds the accessible name and tooltip with the new
                    // dayScheduleText, and raises OnChange.
                    hour.Hour = hour.Hour;
                }
            }
        }

        private void ucDaySchedule_Load(object sender, EventArgs e)
        {

        }

        private void ucDaySchedule_Resize(object sender, EventArgs e)
        {
            // Integer division: at 516 pixels each slot is 21 high, which leaves 12 pixels unused
            // at the bottom.
            int hourHeight = Height / 24;
            int hourWidth = Width;
            int counter = 0;
            foreach (KeyValuePair<int,ucToggleHour> h in hours)
            {
                
                    h.Value.Height = hourHeight;
                    h.Value.Top = counter * hourHeight;
                    h.Value.Width = hourWidth;
                counter++;
            }
        }

        private void ucDaySchedule_Enter(object sender, EventArgs e)
        {
            // focus first toggle
            if(Controls.Count>0)
                Controls[0].Focus();
        }
    }
}
