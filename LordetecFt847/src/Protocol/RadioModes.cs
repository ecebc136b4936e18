/*
 * Maps the mode byte from a frequency/mode read reply to a RadioMode, tells whether a mode is FM
 * or narrow FM, and gives a display label for each mode.
 */
namespace Lordetec.Ft847.Protocol;

/// <summary>
/// Modus-Byte aus der Frequenz/Modus-Antwort (YAESU CAT FT-847).
/// </summary>
public static class RadioModes
{
    /// <summary>
    /// Narrow variants are the base value with bit 7 set, e.g. 0x08 is FM and 0x88 is FM narrow.
    /// LSB and USB have no narrow entry.
    /// </summary>
    public static bool TryDecode(byte value, out RadioMode mode)
    {
        switch (value)
        {
            case 0x00:
                mode = RadioMode.Lsb;
                return true;
            case 0x01:
                mode = RadioMode.Usb;
                return true;
            case 0x02:
                mode = RadioMode.Cw;
                return true;
            case 0x03:
                mode = RadioMode.CwReverse;
                return true;
            case 0x04:
                mode = RadioMode.Am;
                return true;
            case 0x08:
                mode = RadioMode.Fm;
                return true;
            case 0x82:
                mode = RadioMode.CwNarrow;
                return true;
            case 0x83:
                mode = RadioMode.CwReverseNarrow;
                return true;
            case 0x84:
                mode = RadioMode.AmNarrow;
                return true;
            case 0x88:
                mode = RadioMode.FmNarrow;
                return true;
            // Any other byte, including 0x05 to 0x07 and 0x80, returns false and sets mode to
            // Unknown.
            default:
                mode = RadioMode.Unknown;
                return false;
        }
    }

    public static bool IsFmFamily(RadioMode mode) =>
        mode == RadioMode.Fm || mode == RadioMode.FmNarrow;

    /// <summary>
    /// Unknown and any unlisted enum value show as Unbekannt.
    /// </summary>
    public static string German(RadioMode mode) => mode switch
    {
        RadioMode.Lsb => "LSB",
        RadioMode.Usb => "USB",
        RadioMode.Cw => "CW",
        RadioMode.CwReverse => "CW-R",
        RadioMode.Am => "AM",
        RadioMode.Fm => "FM",
        RadioMode.CwNarrow => "CW schmal",
        RadioMode.CwReverseNarrow => "CW-R schmal",
        RadioMode.AmNarrow => "AM schmal",
        RadioMode.FmNarrow => "FM schmal",
        _ => "Unbekannt"
    };
}
