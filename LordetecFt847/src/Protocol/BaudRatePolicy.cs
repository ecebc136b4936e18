using System;
using System.Collections.Generic;

namespace Lordetec.Ft847.Protocol;

// Which baud rates the serial card accepts. 57600 is the rate confirmed in
// Menu 37; no rate is ever guessed.
//
// Belongs with the other command-language facts and stays host-testable.
public static class BaudRatePolicy
{
    public const int ConfirmedBaud = 57600;
    public const bool AutoConnect = false;

    /// <summary>
    /// Must match IsAllowed and ParseSelection. A rate added in one place and not in the others
    /// would be listed but rejected.
    /// </summary>
    public static readonly int[] Allowed = { 4800, 9600, ConfirmedBaud };

    // No guessed implicit rate: an empty box is an error.
    public static int? ImplicitBaud => null;

    public static bool IsAllowed(int baud)
        => baud is 4800 or 9600 or ConfirmedBaud;

    // A nullable box. Throws rather than substituting a rate: the
    // no-automatic-blank-baud-change rule applies to the panel too.
    public static int RequireExplicit(int? baud)
    {
        // Null is the unset row, and it is rejected rather than mapped to any rate.
        if (baud is not { } b)
            throw new ArgumentException(
                "Die Baudrate muss gewählt werden. Es gibt keinen stillen Standard. Menü 37 am Gerät ablesen.");
        if (!IsAllowed(b))
            throw new ArgumentException(
                $"Baudrate {b} ist in Menü 37 nicht vorgesehen. Erlaubt sind nur 4800, 9600 und 57600. Es wird keine andere Rate probiert.");
        return b;
    }

    // Null for the placeholder row. The unset first row is not "4800 by default".
    public static int? ParseSelection(string text) => text switch
    {
        "4800" => 4800,
        "9600" => 9600,
        "57600" => ConfirmedBaud,
        _ => null
    };

    public static IReadOnlyList<string> ComboItems { get; } =
        ["(Menü 37 ablesen)", "4800", "9600", "57600"];

    /// <summary>
    /// The index of "57600" in ComboItems, which is 3. If it were absent, 0 selects the
    /// placeholder, which RequireExplicit rejects.
    /// </summary>
    public static int VisibleDefaultIndex
    {
        get
        {
            for (int i = 0; i < ComboItems.Count; i++)
                if (ComboItems[i] == ConfirmedBaud.ToString()) return i;
            return 0;
        }
    }
}
