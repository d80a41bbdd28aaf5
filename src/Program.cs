/*
 * Starts the application only when no other copy is running, using a named system mutex as the
 * marker. A second launch shows the localized already-running message and exits.
 */
using System;
using System.Windows.Forms;

namespace Dropresize
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Check to prevent running 2 instances of Dropresize
            bool instanceCountOne = true;
            // The out flag reports whether this process created the mutex. The using block keeps
            // the mutex held until the form's message loop ends.
            using (System.Threading.Mutex mtx = new System.Threading.Mutex(true, "Dropresize", out instanceCountOne))
            {
                if (instanceCountOne)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Dropresize());
                }
                else
                {
                    MessageBox.Show(LangUtil.Instance.getString("error.double.instance"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
