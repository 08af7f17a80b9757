using System;
using System.Windows.Forms;

namespace ObviVio
{
    /// <summary>
    /// Small help button that shows the plain-language help text for the form or tab page in
    /// view. The properties hold resource keys: easyLanguageDescription for index 0, otherwise
    /// easyLanguageDescription_N for index N (the forms set the index from their tab page).
    /// </summary>
    public class ucEasyLanguage : UserControl
    {
        private Button cmdEasyLanguage;
        private ToolTip toolTip;

        public string easyLanguageDescription { get; set; } = "";
        public string easyLanguageDescription_1 { get; set; } = "";
        public string easyLanguageDescription_2 { get; set; } = "";
        public string easyLanguageDescription_3 { get; set; } = "";
        public string easyLanguageDescription_4 { get; set; } = "";
        public string easyLanguageDescription_5 { get; set; } = "";
        public string easyLanguageDescription_6 { get; set; } = "";
        public string easyLanguageDescription_7 { get; set; } = "";
        public string easyLanguageDescription_8 { get; set; } = "";
        public int easyLanguageIndex { get; set; } = 0;

        public ucEasyLanguage()
        {
            cmdEasyLanguage = new Button();
            cmdEasyLanguage.Text = "?";
            cmdEasyLanguage.Font = new System.Drawing.Font(Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            cmdEasyLanguage.FlatStyle = FlatStyle.Flat;
            cmdEasyLanguage.Dock = DockStyle.Fill;
            cmdEasyLanguage.AccessibleName = "Leichte Sprache";
            cmdEasyLanguage.Click += cmdEasyLanguage_Click;
            Controls.Add(cmdEasyLanguage);
            toolTip = new ToolTip();
            toolTip.SetToolTip(cmdEasyLanguage, "Leichte Sprache");
            Size = new System.Drawing.Size(32, 32);
        }

        /// <summary>
        /// The resource key for the current index; an index without a property gives "".
        /// </summary>
        private string currentKey
        {
            get
            {
                switch (easyLanguageIndex)
                {
                    case 0: return easyLanguageDescription;
                    case 1: return easyLanguageDescription_1;
                    case 2: return easyLanguageDescription_2;
                    case 3: return easyLanguageDescription_3;
                    case 4: return easyLanguageDescription_4;
                    case 5: return easyLanguageDescription_5;
                    case 6: return easyLanguageDescription_6;
                    case 7: return easyLanguageDescription_7;
                    case 8: return easyLanguageDescription_8;
                }
                return "";
            }
        }

        private void cmdEasyLanguage_Click(object sender, EventArgs e)
        {
            string key = currentKey;
            if (String.IsNullOrEmpty(key))
            {
                return;
            }
            // A key without a text in the resources shows nothing.
            string text = DorneVex.Properties.Resources.ResourceManager.GetString(key, DorneVex.Properties.Resources.Culture);
            if (!String.IsNullOrEmpty(text))
            {
                MessageBox.Show(FindForm(), text, cmdEasyLanguage.AccessibleName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
