/*
 * Runs FrmMain's message loop on the STA main thread until the window closes.
 */
using System;
using System.Windows.Forms;

namespace WeltaRix
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FrmMain());
        }
    }
}
