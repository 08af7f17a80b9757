/*
 * Draws a standard button with its text centered by its own code and a focus rectangle while it
 * holds keyboard focus. OnPaint empties the text field while the base button paints, so the base
 * draws the face without text. It then restores the text and draws it centered in the client area
 * inset by 2 pixels. Enter and Leave keep hasFocus current and repaint so the focus rectangle
 * follows focus.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public class ButtonNP: Button
    {

        #region KeyboardEvents

        public ButtonNP()
        {
            this.TabStop = true;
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

        #endregion KeyboardEvents

        #region Hide text

        /// <summary>
        /// Set by Enter and cleared by Leave; OnPaint reads it to decide whether to draw the focus
        /// rectangle.
        /// </summary>
        private bool hasFocus;
        private string _Text;
        /// <summary>
        /// Holds the real text while _Text is blanked during base painting.
        /// </summary>
        private string _textCurrent;

        [Category("Appearance")]
        public override string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                // Setting the same text again does not repaint.
                if (value != _Text)
                {
                    _Text = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Shrinks each side by the padding. For example, (0,0,100,30) with 4 gives (4,4,92,22).
        /// </summary>
        protected Rectangle AddPadding(Rectangle rect, int allSidesPadding = 4)
        {
            return new Rectangle(
            rect.Left + allSidesPadding,
            rect.Top + allSidesPadding,
            rect.Width - 2 * allSidesPadding,
            rect.Height - 2 * allSidesPadding);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _textCurrent = this.Text;
            // The base paint reads the overridden Text, so it finds it empty and draws no text of
            // its own.
            _Text = string.Empty;
            base.OnPaint(e);
            _Text = _textCurrent;
            using (var brush = new SolidBrush(ForeColor))

            using (StringFormat stringFormat = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center})
                e.Graphics.DrawString(Text, Font, brush, Rectangle.Inflate(this.ClientRectangle, -2, -2), stringFormat);

            if (hasFocus)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, AddPadding(ClientRectangle));
            }
        }

        #endregion Hide text
    }
}
