/*
 * Starts the WinForms application under German culture and keeps the main form in a static field.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace CLMDevice
{
    static class Program
    {
        public static MainForm frm;
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The culture is set before the form exists, so formatting in the form follows German
            // conventions.
            var culture = new CultureInfo("DE-De");
            Application.CurrentCulture = culture;
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it precedes the form.
            Application.SetCompatibleTextRenderingDefault(false);
            frm = new MainForm();
            Application.Run(frm);
        }

    }
}
