using System;
using System.Windows.Forms;

namespace GALHider
{
    /// <summary>
    /// Starts the wizard and holds the trial marking that every page applies when it is activated.
    /// </summary>
    public class Start
    {
        /// <summary>
        /// Read by the trial cap in ConfirmNames: outside 48 to 64 the copy is the trial.
        /// </summary>
        public static int iScreenWidth;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new HideOrShow());
        }

        /// <summary>
        /// Marks the page's caption while the copy is the trial, by the same test as ConfirmNames.
        /// </summary>
        public static void RSetup(Form f)
        {
            if (iScreenWidth <= 47 || iScreenWidth >= 65)
            {
                f.Text = "GALHider v1.0 Trial Version";
            }
        }
    }
}
