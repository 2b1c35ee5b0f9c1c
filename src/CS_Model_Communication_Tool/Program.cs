using System;
using System.Windows.Forms;
namespace CS_Model_Communication_Tool
{
    /// <summary>
    /// Start of the program
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Runs the main window
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
