// Stand-in for the VB runtime's Interaction.MsgBox (Microsoft.VisualBasic.dll), which Mono on Debian
// does not ship. Only what the restaurant classes call: MsgBox shows the message in a WinForms MessageBox.
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
    public enum MsgBoxStyle
    {
        OkOnly = 0
    }

    public static class Interaction
    {
        public static void MsgBox(object Prompt, MsgBoxStyle Buttons = MsgBoxStyle.OkOnly, object Title = null)
        {
            MessageBox.Show(Prompt?.ToString(), Title?.ToString() ?? "", MessageBoxButtons.OK);
        }
    }
}
