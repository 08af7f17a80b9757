using System.Drawing.Text;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Label that paints its text with the rendering hint set in Hint.
    /// </summary>
    public class SmoothLabel : Label
    {
        public TextRenderingHint Hint { get; set; } = TextRenderingHint.SystemDefault;

        public SmoothLabel()
        {
            // GDI text ignores the Graphics hint; the GDI+ path honours it.
            UseCompatibleTextRendering = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = Hint;
            base.OnPaint(e);
        }
    }
}
