/*
 * Draws a button with rounded corners and a vertical gradient, green by default or white-to-grey
 * when IsLightButton is set, with its text centered. After switchToAccessibilityMode, it uses
 * standard base painting instead. The mouse handlers capture the pointer on a left press and keep
 * isPressed true only while the pointer stays inside; when pressed, the gradient is reversed. Both
 * focus event pairs set hasFocus, which makes OnPaint draw a focus rectangle inset 4 pixels. A
 * component container made in the constructor is disposed with the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace TeldaVik.UI
{
    public class UIButton : Button
    {
        /// <summary>
        /// Written by both Enter/Leave and GotFocus/LostFocus, so whichever event runs last decides
        /// it.
        /// </summary>
        private bool hasFocus;
        protected Brush brush { get; set; }

        public Color DarkGreen => Color.FromArgb(6, 106, 93);
        public Color LightGreen => Color.FromArgb(39, 153, 140);
        public Color BorderGreen => Color.FromArgb(7, 116, 102);

        /// <summary>
        /// Reverses the gradient direction in OnPaint.
        /// </summary>
        protected bool isPressed;
        /// <summary>
        /// Previous pointer position during capture, used to detect when the pointer crosses the
        /// button edge.
        /// </summary>
        protected Point lastPointerCoordinate;
        public bool IsLightButton { get; set; }


        /// <summary>
        /// Passed as both ellipse width and height of the rounded region.
        /// </summary>
        private int _CornerRadius = 6;

        public UIButton()
        {

            InitializeComponent();
            InitializeComponentAdopt();
            TabStop = true;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            hasFocus = true;
            Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            hasFocus = false;
            Invalidate();
        }

        private void InitializeComponentAdopt()
        {
            // Removes the flat-style border so only the custom fill shows.
            FlatAppearance.BorderSize = 0;
            FlatAppearance.BorderColor = Color.White;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            hasFocus = true;
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            hasFocus = false;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            // Pressed state is tracked only during a captured left press. Dragging out shows the
            // button unpressed, and dragging back in shows it pressed again.
            if (Capture)
            {
                var pt = new Point(mevent.X, mevent.Y);
                // Repaints only when the pointer crosses the edge, not on every move.
                if (ClientRectangle.Contains(pt) != ClientRectangle.Contains(lastPointerCoordinate))
                {
                    isPressed = ClientRectangle.Contains(pt);
                    Invalidate();
                }
                lastPointerCoordinate = pt;
            }
            base.OnMouseMove(mevent);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (mevent.Button == MouseButtons.Left)
            {
                // Capture keeps mouse moves arriving after the pointer leaves the button, and
                // Focus makes the focus rectangle appear.
                Capture = true;
                Focus();
                isPressed = true;
                Invalidate();
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // The base raises Click only while the press still holds the capture (Mono), so it
            // runs before the capture is released.
            base.OnMouseUp(mevent);
            Capture = false;
            isPressed = false;
            Invalidate();
        }

        private bool flatMode = false;
        private bool highContrast = false;

        /// <summary>
        /// flatMode is never reset, so once this is called every later paint returns right after
        /// the base painting.
        /// </summary>
        public void switchToAccessibilityMode(bool highContrast = false)
        {
            flatMode = true;
            this.highContrast = highContrast;
        }

        /// <summary>
        /// Same inset as ButtonNP. For example, (0,0,80,24) with padding 4 gives (4,4,72,16).
        /// </summary>
        protected Rectangle AddPadding(Rectangle rect, int allSidesPadding = 4)
        {
            return new Rectangle(
            rect.Left + allSidesPadding,
            rect.Top + allSidesPadding,
            rect.Width - 2 * allSidesPadding,
            rect.Height - 2 * allSidesPadding);
        }

        protected override void OnPaint(PaintEventArgs paintEv)
        {

            //Base painting
            if (flatMode || highContrast)
            {
                base.OnPaint(paintEv);
                return;
            }

            Brush brush = null;
            try
            {
                // The region is rebuilt on every paint, so it follows size changes; the corner
                // radius is passed as both ellipse width and height, giving circular corners.
                // Region.FromHrgn copies the native region, which is then deleted.
                IntPtr hrgn = RoundedControlHelper.CreateRoundRectRgn(0, 0, Width, Height, _CornerRadius, _CornerRadius);
                Region = Region.FromHrgn(hrgn);
                RoundedControlHelper.DeleteObject(hrgn);

                // Default green colors, replaced below for light or flat buttons.
                var colorLight = LightGreen;
                var colorDark = DarkGreen;

                if (IsLightButton)
                {
                    colorLight = Color.White;
                    colorDark = Color.LightGray;
                    // ForeColor is overwritten on every paint, so a custom text color does not
                    // last on light buttons.
                    ForeColor = Color.Black;
                }

                if (flatMode)
                {
                    colorLight = Color.White;
                    colorDark = Color.White;
                    this.ForeColor = Color.Black;
                    if (highContrast)
                    {
                        colorLight = colorDark = SystemColors.Window;
                        this.ForeColor = SystemColors.WindowText;
                    }
                }

                if (isPressed)
                {
                    // Pressed: dark at the top and light at the bottom, the reverse of the resting
                    // look.
                    brush = new LinearGradientBrush(ClientRectangle, colorDark, colorLight, LinearGradientMode.Vertical);
                }
                else
                {
                    brush = new LinearGradientBrush(ClientRectangle, colorLight, colorDark, LinearGradientMode.Vertical);
                }

                // Fills only inside the rounded region just assigned.
                paintEv.Graphics.FillRegion(brush, Region);

                if (flatMode)
                {
                    //draw border
                    var penBorder = new Pen(this.ForeColor);
                    var clientRect = ClientRectangle;
                    // Shrunk by 2 so the right and bottom edges of the pen stroke stay inside the
                    // client area.
                    clientRect.Height -= 2;
                    clientRect.Width -= 2;
                    paintEv.Graphics.DrawRectangle(penBorder, clientRect);
                    penBorder.Dispose();
                }

                //custom painting

                var format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // An ampersand in the text underlines the next character instead of being drawn.
                format.HotkeyPrefix = HotkeyPrefix.Show;
                var textBrush = new SolidBrush(this.ForeColor);
                paintEv.Graphics.DrawString(Text, Font, textBrush, ClientRectangle, format);
                textBrush.Dispose();
                format.Dispose();

                if (hasFocus)
                {
                    // Inset 4 pixels so the dotted rectangle stays clear of the rounded corners.
                    ControlPaint.DrawFocusRectangle(paintEv.Graphics, AddPadding(ClientRectangle));
                }
            }
            finally
            {
                // The gradient brush is disposed even if drawing throws; the pen, text brush and
                // format are disposed inline.
                if (brush != null)
                    brush.Dispose();
            }
        }

        public int CornerRadius => _CornerRadius;

        public Color BackColorGradientLower { get; set; }

        #region Dispose

        /// <summary>
        /// Disposes the container from InitializeComponent before the base control releases its
        /// handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion Dispose
    }
}
