namespace Lordetec.Ft847.App;

/// <summary>
/// The start-up configuration that newer SDKs generate; net48 gets none, so it is written here.
/// </summary>
internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
