namespace Aquaero2Multiswitch
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Startet die Anwendung.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
