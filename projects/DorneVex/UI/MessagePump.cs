using System;
using System.Windows.Forms;

namespace DorneVex.UI
{
    /// <summary>
    /// Invisible main window of the ApplicationContext: carries the message loop and the
    /// SynchronizationContext of the UI thread.
    /// </summary>
    public class MessagePump : Form
    {
        public MessagePump()
        {
            InitializeComponent();
        }

        /// <summary>
        /// AppController calls Show() on it; the window handle is made, but the form never
        /// becomes visible.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            base.SetVisibleCore(false);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MessagePump
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessagePump";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DorneVex";
            this.ResumeLayout(false);
        }
    }
}
