using System;
using System.Collections.Generic;
using System.Linq;

namespace Lordetec.Ft847.Protocol;

// Which COM port the panel asks for - nothing automatic.
//
// The app rule: no automatic Windows port change, no auto-scan
// that touches the line on its own, no auto-connect
// at start-up. There is no silent fallback to another port; a missing port
// is an error.
public static class PortSelection
{
    public const string Placeholder = "(Bitte wählen)";
    public const string ConfirmedPortName = "COM7";
    public const bool AutoConnect = false;

    // Never picks a port on its own.
    public static string? ChooseInitial(IReadOnlyList<string> portNames) => null;
    /// <summary>
    /// Anything starting with '(' counts as unset, which covers both placeholders.
    /// </summary>
    public static bool IsUnset(string port) => string.IsNullOrWhiteSpace(port)
        || port.StartsWith('(');

    // Trimmed, de-duplicated (case-insensitive) and alphabetically ordered
    // COM names, behind a placeholder first line. Always non-empty, so the
    // list-row combo never shows an empty closed face.
    public static IReadOnlyList<string> ComboItems(IEnumerable<string> portNames, string? placeholder = null)
    {
        // For example, " COM3", "com3", "COM10" and "" become "COM10" and "COM3". The first
        // spelling wins, and '1' sorts before '3'.
        string[] ports = portNames
            .Where(p => !string.IsNullOrWhiteSpace(p))
            .Select(p => p.Trim())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
            .ToArray();
        var items = new List<string>(ports.Length + 1) { placeholder ?? Placeholder };
        items.AddRange(ports);
        return items;
    }

    public static int InitialIndex(IReadOnlyList<string> items, string? prefer = null)
    {
        // This only preselects a row and opens nothing. An absent COM7 falls back to index 0, the
        // placeholder.
        prefer ??= ConfirmedPortName;
        for (int i = 0; i < items.Count; i++)
        {
            if (string.Equals(items[i], prefer, StringComparison.OrdinalIgnoreCase))
                return i;
        }

        return 0;
    }

    // A nullable baud box. Throws instead of substituting: no silent baud change.
    public static LineOpenRequest RequireExplicit(
        string port, int? baud, bool dtr, bool rts)
    {
        // The port is checked before the baud rate, so an unset port is reported first.
        if (string.IsNullOrWhiteSpace(port) || port == Placeholder || port.StartsWith('('))
            throw new ArgumentException(
                "Die Schnittstelle muss gewählt werden. Es wird nicht automatisch verbunden.");
        // The baud rate is always explicit, with fixed framing of 8 data bits, no parity, 2 stop
        // bits and no handshake.
        return new(port.Trim(), BaudRatePolicy.RequireExplicit(baud), dtr, rts,
            CatLineSettings.DataBits, CatLineSettings.Parity, CatLineSettings.StopBits, CatLineSettings.Handshake);
    }
}
