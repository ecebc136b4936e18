/*
 * Turns the armed flag, a fault text and the last raw E7/F7 status bytes into lamp states and
 * captions, as pure functions of their arguments.
 */
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Safety;

// Pure lamp/caption derivation.
//
// RX (E7) bit 7 is SQL/squelch-open; Busy is separate. TX (F7) bit 7 is the CAT
// main PTT. Packet-socket PTT is not seen in F7, so Transmitting also lights
// on E7's bit 7.
public static class RepeaterLamps
{
    public static bool Faulted(string? fault, bool linkFaulted) => linkFaulted || fault != null;

    /// <summary>
    /// Lights only while armed and with a byte read; bit 7 is active-low, so 0x7F lights, while
    /// 0x80 or null stays dark.
    /// </summary>
    public static bool Receiving(bool armed, byte? e7)
        => armed && e7 is {} e7v && (e7v & 0x80) == 0;

    /// <summary>
    /// Either byte is enough, so a missing F7 still lets E7 light the lamp.
    /// </summary>
    public static bool Transmitting(bool armed, byte? e7, byte? f7)
        => armed && ((f7 is {} f7v && (f7v & 0x80) == 0) || (e7 is {} e7v && (e7v & 0x80) == 0));

    public static string DirectionCaption(bool commanded, ListenDirection direction)
        => DirectionCaption(commanded, direction, UiLanguage.German);

    public static (string Rx, string Tx) DirectionParts(bool commanded, ListenDirection direction)
    {
        // Until a pair is commanded, no band is named.
        if (!commanded) return ("RX: —", "TX: —");
        return direction == ListenDirection.ReceiveOnA
            ? ("RX: VHF", "TX: UHF")
            : ("RX: UHF", "TX: VHF");
    }

    public static string DirectionCaption(bool commanded, ListenDirection direction, UiLanguage language)
    {
        var (rx, tx) = DirectionParts(commanded, direction);
        return rx + "  " + tx;
    }

    public static string TransmitCaption(bool transmitting, bool commanded, ListenDirection direction)
        => TransmitCaption(transmitting, commanded, direction, UiLanguage.German);

    public static string TransmitCaption(bool transmitting, bool commanded, ListenDirection direction, UiLanguage language)
    {
        // Without a commanded pair the band is unknown, so the idle text shows even while
        // transmitting.
        if (!transmitting || !commanded) return UiPhrases.Get(language, "txIdle");
        // The transmit band is the opposite of the receive band shown by DirectionParts.
        string band = direction == ListenDirection.ReceiveOnA ? "UHF" : "VHF";
        return string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            UiPhrases.Get(language, "txBand"), band);
    }
}
