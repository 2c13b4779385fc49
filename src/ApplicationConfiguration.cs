namespace RensaRel
{
    /// <summary>
    /// The application configuration that newer .NET generates for Windows Forms; net48 has no
    /// generator, so it is written here.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
