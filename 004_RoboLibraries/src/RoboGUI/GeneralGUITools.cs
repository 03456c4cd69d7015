using System.Windows.Forms;

namespace RoboGUI
{
    public static class GeneralGUITools
    {
        /// <summary>An information box titled with the product name.</summary>
        public static void DisplayStandardInfoMessage(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
