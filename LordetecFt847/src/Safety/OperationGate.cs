using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Safety;

/// <summary>
/// The operator's two confirmations: SAT mode and menu 41 X-RPT. Controls and Start need both.
/// </summary>
public static class OperationGate
{
    public static bool AllowsControls(bool satelliteConfirmed, bool menu41Confirmed) =>
        satelliteConfirmed && menu41Confirmed;

    /// <summary>A running repeater stops as soon as a confirmation is withdrawn.</summary>
    public static bool StopBecauseReleased(bool ready, bool armed) => armed && !ready;

    public static bool BlocksConnect(bool satelliteConfirmed, bool menu41Confirmed) =>
        !AllowsControls(satelliteConfirmed, menu41Confirmed);

    public static string ConnectQuestion(UiLanguage language) => UiPhrases.Get(language, "connectQuestion");
}
