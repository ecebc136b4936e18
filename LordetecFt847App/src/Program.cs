/*
 * Runs the main form only while this process holds the instance guard; a second launch instead
 * reports, in the saved UI language, that the program is already running.
 */
using Lordetec.Ft847.Settings;
using Lordetec.Ft847.SingleInstance;

namespace Lordetec.Ft847.App;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        ApplicationConfiguration.Initialize();
        using var lockFile = new InstanceGuard("Ft847Crossband");
        if (!lockFile.HasExclusive)
        {
            // Settings are read only on this path, to pick the language of the error message,
            // whose text ends with the lock path.
            var settingsPath = Path.Combine(AppContext.BaseDirectory, "settings.json");
            var settings = SettingsStore.Load(settingsPath);
            var language = UiLanguageNames.Parse(settings.Language);
            MessageBox.Show(
                UiPhrases.Get(language, "alreadyRunning") + lockFile.LockPath,
                "FT-847 Crossband-Repeater",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return;
        }
        Application.Run(new MainForm());
    }
}
