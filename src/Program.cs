namespace RensaRel
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            // Blocks until the main form closes. The STAThread attribute above is required for
            // Windows Forms and for the CefSharp browser controls.
            Application.Run(new frmMain());
        }
    }
}
