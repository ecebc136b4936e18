/*
 * Checks a pair of frequencies against a band profile and returns an accept or reject result with
 * a phrase in the chosen language. The overload without a language uses German.
 */
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Protocol;

/// <summary>
/// Prüft: beide im definierten Bereich, nicht gleiches Band.
/// Akzeptierte Defaults: 145,325 und 433,325 MHz (Band A / Band B – Annahme).
/// </summary>
public static class FrequencyValidator
{
    public const long DefaultAHz = 145_325_000;
    public const long DefaultBHz = 433_325_000;

    public static ValidationResult Validate(RadioFrequency a, RadioFrequency b, BandProfile profile) =>
        Validate(a, b, profile, UiLanguage.German);

    public static ValidationResult Validate(
        RadioFrequency a,
        RadioFrequency b,
        BandProfile profile,
        UiLanguage language)
    {
        var bandA = profile.Classify(a);
        var bandB = profile.Classify(b);

        // Checks run in this order: out of range, then same band, then equal frequency. The first
        // failure decides the message.
        if (bandA == BandId.None || bandB == BandId.None)
            return ValidationResult.Reject(UiPhrases.Get(language, "freqOutOfRange"));

        if (bandA == bandB)
            return ValidationResult.Reject(UiPhrases.Get(language, "freqSameBand"));

        if (a.Hertz == b.Hertz)
            return ValidationResult.Reject(UiPhrases.Get(language, "freqEqual"));

        // The default pair is recognized in either order, so A 433,325 and B 145,325 MHz still
        // gets the defaults note.
        var isDefaultPair =
            (a.Hertz == DefaultAHz && b.Hertz == DefaultBHz) ||
            (a.Hertz == DefaultBHz && b.Hertz == DefaultAHz);

        var note = isDefaultPair
            ? UiPhrases.Get(language, "freqDefaults")
            : UiPhrases.Get(language, "freqAccepted");

        return new ValidationResult(true, note);
    }
}
