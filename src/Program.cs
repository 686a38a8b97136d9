/*
 * Starts the Windows Forms message loop with formMain as the main window.
 */
using System;
using System.Windows.Forms;

namespace GTRozszerzenie
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new formMain());
        }
    }
}
