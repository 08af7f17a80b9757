using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TeldaVik.UI
{
    public partial class ucToggleHour : UserControl
    {
        private bool _checked;
        private int _hour;

        public event EventHandler<EventArgs> OnChange;
        public Color PenColor { get; set; } = Color.WhiteSmoke;
        public Color OnColor { get; set; } = Color.LimeGreen;
        public Color OffColor { get; set; } = Color.OrangeRed;

        /// <summary>
        /// Sets the barrier free mode for visually impaired usage.
        /// </summary>
        /// <param name="highContrast">High contrast enabled</param>
        public void switchToAccessibilityMode(bool highContrast = false)
        {
            // New colours only show at the next Checked assignment, which repaints from OnColor,
            // OffColor and PenColor.
            OnColor = Color.WhiteSmoke;
            OffColor = Color.OrangeRed;
            PenColor = Color.Black;
        }

        public ucToggleHour()
        {            
            InitializeComponent();
            cmdTime.ForeColor = PenColor;
            cmdTime.AccessibleRole = AccessibleRole.CheckButton;
            Padding pad = new Padding(0);
            cmdTime.Text = "n.n.";
            cmdTime.Margin = pad;
            cmdTime.Padding = pad;
            // Replaces the 6 point designer font with an 8 pixel one.
            cmdTime.Font = new Font(new FontFamily("Arial"),8,GraphicsUnit.Pixel);
            cmdTime.FlatStyle = FlatStyle.Flat;
            Padding = pad;
            Margin = pad;
        }

        /// <summary>
        /// Gets or sets the text for accessibility about
        /// the availability of the day schedule..
        /// </summary>
        public string dayScheduleText { get; set; }

        /// <summary>
        /// Gets or sets hour of the day.
        /// </summary>
        public int Hour
        {
            get
            {
                return _hour;
            }
            set
            {
                _hour = value;
                // D2 pads to two digits, so hour 7 shows 07:00.
                cmdTime.Text =  $"{_hour:D2}:00";          
                // trigger for layout 
                Checked = Checked;
            }
        }

        public ToolTip toolTip { get; set; }

        /// <summary>
        /// Toggles the day schedule mode by inverting the
        /// current state (allowed / prohibited).
        /// </summary>
        public void Toggle()
        {
            // Goes through the setter, so colours, accessible name and OnChange follow each click.
            Checked = !Checked;
        }

        /// <summary>
        /// Gets, sets the checked state of the time slot. If checked or true, the
        /// time slot is enabled aka allowed to use for time programming.
        /// </summary>
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                _checked = value;
                if (_checked)
                {
                    this.cmdTime.BackColor = OnColor;
                    this.BackColor = OnColor;
                }
                else
                {
                    this.cmdTime.BackColor = OffColor;
                    this.BackColor = OffColor;
                }
                cmdTime.ForeColor = PenColor;
                // Raised on every assignment, even with an unchanged value, and before the
                // accessible name below is rebuilt.
                OnChange?.Invoke(this, new EventArgs());
                // The name reads: day text, start time, time word, the word for "to", end time,
                // time word, then allowed or blocked.
                StringBuilder text = new StringBuilder();
                text.Append(dayScheduleText);
                text.Append(" ");
                text.Append($"{_hour:D2}:00");
                text.Append(" ");
                text.Append(Resource.TimeText);
                text.Append(" ");
                text.Append(Resource.TimeTo);
                text.Append(" ");
                // Hour 23 reads as 23:00 to 24:00.
                text.Append($"{(_hour+1):D2}:00");
                text.Append(" ");
                text.Append(Resource.TimeText);
                text.Append(" ");
                if (value)
                {
                    text.Append(Resource.TimeAllowed);
                }
                else
                {
                    text.Append(Resource.TimeBlocked);
                }
                cmdTime.AccessibleName = text.ToString();
                // Without a tooltip, only the accessible name is updated.
                if (toolTip != null)
                {
                    toolTip.SetToolTip(cmdTime, cmdTime.AccessibleName);
                }
            }
        }

        private void cmd_Click(object sender, EventArgs e)
        {
            Toggle();
        }
    }
}
