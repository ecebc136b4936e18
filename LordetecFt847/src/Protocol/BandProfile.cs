/*
 * Holds the 2 m and 70 cm frequency limits for one region and sorts a frequency into one of those
 * two bands or none. ByName picks between the two built-in profiles.
 */
namespace Lordetec.Ft847.Protocol;

/// <summary>
/// Band-Unterscheidung für FT-847 (USA/Europa).
/// </summary>
public sealed record BandProfile(
    string Name,
    long TwoMinHz,
    long TwoMaxExclusiveHz,
    long UhfMinHz,
    long UhfMaxExclusiveHz)
{
    /// <summary>Europa: 2 m und 70 cm (Annahme).</summary>
    public static BandProfile Europa { get; } = new(
        "Europa (Annahme 144–146 und 430–440 MHz)",
        TwoMinHz: 144_000_000,
        TwoMaxExclusiveHz: 146_000_000,
        UhfMinHz: 430_000_000,
        UhfMaxExclusiveHz: 440_000_000);

    /// <summary>USA: 2 m und 70 cm (Annahme).</summary>
    public static BandProfile Usa { get; } = new(
        "USA (Annahme 144–148 und 430–450 MHz)",
        TwoMinHz: 144_000_000,
        TwoMaxExclusiveHz: 148_000_000,
        UhfMinHz: 430_000_000,
        UhfMaxExclusiveHz: 450_000_000);

    /// <summary>
    /// Any name starting with USA, ignoring case, gives Usa. Null, empty or any other text falls
    /// back to Europa.
    /// </summary>
    public static BandProfile ByName(string name) =>
        name != null && name.StartsWith("USA", StringComparison.OrdinalIgnoreCase)
            ? Usa
            : Europa;

    /// <summary>
    /// Both ranges are half-open, so 146,000 MHz is None in Europa but TwoMeters in Usa.
    /// </summary>
    public BandId Classify(RadioFrequency frequency)
    {
        if (frequency.Hertz >= TwoMinHz && frequency.Hertz < TwoMaxExclusiveHz)
            return BandId.TwoMeters;
        if (frequency.Hertz >= UhfMinHz && frequency.Hertz < UhfMaxExclusiveHz)
            return BandId.SeventyCentimeters;
        return BandId.None;
    }
}
