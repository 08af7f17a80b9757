/*
 * Looks up the resource named TT_ plus the given name, splits it at '|' into title and text, and
 * attaches the result to a control.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace DorneVex.UI
{
    internal static class TooltipHelper
    {

        internal static void ConnectTooltip(ToolTip tooltip, Control ctrl, String resName, Int32 maxWidth = 150)
        {
            String tooltipResource = Properties.Resources.ResourceManager.GetString("TT_" + resName);

            // A missing resource still produces a tooltip, whose title says it was not found.
            if (tooltipResource == null)
                tooltipResource = "Res not found|TT_" + resName;


            String[] tooltipParts = tooltipResource.Split('|');

            String tooltipText = "";
            String tooltipTitle = "";


            // With no '|' the whole string becomes the text; with several, parts after the second
            // are dropped.
            if (tooltipParts.Length < 2)
            {
                tooltipTitle = "";
                tooltipText = tooltipParts[0];
            }
            else
            {

                tooltipTitle = tooltipParts[0];
                tooltipText = tooltipParts[1];
            }


            // The title is set on the shared ToolTip, so it applies to every control it serves.
            tooltip.ToolTipTitle = tooltipTitle;

            // Each {0} becomes a line break, so "One{0}Two" shows two lines.
            tooltip.SetToolTip(ctrl, String.Format(tooltipText, Environment.NewLine));

        }
    }
}
