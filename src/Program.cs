/*
 * Parses an optional first argument of the form /installer:X,Y and starts the license-key dialog
 * with the resulting mode and centre point.
 */
using System;
using System.Windows.Forms;

namespace RF1LicenseKeyTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool installerMode = false;
            int centerX = Int32.MinValue;
            int centerY = Int32.MinValue;

            // Installer mode enabled only if the option string is specified
            if (args.Length != 0)
            {
                string arg1 = args[0];
                if (arg1.StartsWith("/installer:", StringComparison.Ordinal))
                {
                    // Exactly two comma-separated parts turn installer mode on, and any other
                    // count leaves it off. A failed TryParse sets its coordinate to 0 rather than
                    // Int32.MinValue, so /installer:abc,300 centres the window on x 0.
                    string[] split = arg1.Substring("/installer:".Length).Split(',');
                    if (split.Length == 2)
                    {
                        installerMode = true;

                        Int32.TryParse(split[0], out centerX);
                        Int32.TryParse(split[1], out centerY);
                    }
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LicenseKeyTool(installerMode, centerX, centerY));
        }
    }
}
