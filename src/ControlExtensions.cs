using System;
using System.Windows.Forms;

namespace WeltaRix
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action at once on the UI thread, else through Invoke, which waits for it.
        /// </summary>
        public static void InvokeOnUiThreadIfRequired(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
