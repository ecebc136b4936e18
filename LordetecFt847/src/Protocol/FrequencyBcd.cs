/*
 * Converts frequencies between hertz and the radio's four-byte packed BCD form in 10 Hz steps, and
 * wraps frequencies and status bytes in small value types. RadioFrequency parses user text in MHz
 * with localized error phrases and formats MHz with a decimal comma. RxStatus and TxStatus read a
 * flag and a meter value from single status bytes.
 */
namespace Lordetec.Ft847.Protocol;

/// <summary>
/// FT-847 CAT: 8 Stellen BCD, Auflösung 10 Hz.
/// </summary>
public static class FrequencyBcd
{
    public static byte[] Encode(long hertz)
    {
        if (hertz < 0 || hertz % 10 != 0)
            throw new ArgumentOutOfRangeException(nameof(hertz), "CAT-Auflösung ist 10 Hz.");

        // Eight BCD digits of 10 Hz cap the value at 99,999,999, i.e. 999,999,990 Hz.
        var tensOfHz = hertz / 10;
        if (tensOfHz > 99_999_999)
            throw new ArgumentOutOfRangeException(nameof(hertz), "Frequenz passt nicht in 8 BCD-Stellen.");

        var digits = new byte[4];
        // Fills from the last byte backwards, two low-order digits per byte, so the most
        // significant digits land in byte 0.
        for (var i = 3; i >= 0; i--)
        {
            var low = (int)(tensOfHz % 10);
            tensOfHz /= 10;
            var high = (int)(tensOfHz % 10);
            tensOfHz /= 10;
            digits[i] = (byte)((high << 4) | low);
        }

        return digits;
    }

    public static bool TryDecode(ReadOnlySpan<byte> fourBytes, out long hertz)
    {
        hertz = 0;
        // Only the first four bytes are read and extra bytes are ignored. Hertz stays 0 on every
        // failure.
        if (fourBytes.Length < 4) return false;

        long tensOfHz = 0;
        for (var i = 0; i < 4; i++)
        {
            var high = fourBytes[i] >> 4;
            var low = fourBytes[i] & 0x0F;
            if (high > 9 || low > 9) return false;
            // Each byte adds two decimal digits: 14 53 25 00 gives 14532500, which times 10 is
            // 145,325,000 Hz.
            tensOfHz = tensOfHz * 100 + high * 10 + low;
        }

        hertz = tensOfHz * 10;
        return true;
    }
}

public readonly record struct RadioFrequency(long Hertz)
{
    public decimal Megahertz => Hertz / 1_000_000m;

    /// <summary>
    /// Six decimals with a comma, so 145,325,000 Hz prints as 145,325000 MHz.
    /// </summary>
    public string FormatMhz() =>
        Megahertz.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',') + " MHz";

    public static bool TryParseMhz(string text, out RadioFrequency frequency, out string error)
        => TryParseMhz(text, Settings.UiLanguage.German, out frequency, out error);

    public static bool TryParseMhz(
        string text,
        Settings.UiLanguage language,
        out RadioFrequency frequency,
        out string error)
    {
        frequency = default;
        error = "";
        if (string.IsNullOrWhiteSpace(text))
        {
            error = Settings.UiPhrases.Get(language, "freqMissing");
            return false;
        }

        // Strips any MHz suffix and turns commas into dots, so 145,325 MHz and 145.325 both parse
        // as 145.325.
        var normalized = System.Text.RegularExpressions.Regex.Replace(text.Trim(), "MHz", "",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase)
            .Trim()
            .Replace(',', '.');

        if (!decimal.TryParse(normalized, System.Globalization.NumberStyles.Number,
            System.Globalization.CultureInfo.InvariantCulture, out var mhz))
        {
            error = Settings.UiPhrases.Get(language, "freqNotNumber");
            return false;
        }

        if (mhz < 0)
        {
            error = Settings.UiPhrases.Get(language, "freqNegative");
            return false;
        }

        var hertzDecimal = mhz * 1_000_000m;
        // Rejects input finer than 1 Hz, e.g. 145.3255551. Input that is whole in hertz but not a
        // multiple of 10 Hz, e.g. 145.325555, fails the next check instead.
        if (hertzDecimal != decimal.Truncate(hertzDecimal))
        {
            error = Settings.UiPhrases.Get(language, "freqFraction");
            return false;
        }

        var hertz = (long)hertzDecimal;
        if (hertz % 10 != 0)
        {
            error = Settings.UiPhrases.Get(language, "freqResolution");
            return false;
        }

        frequency = new RadioFrequency(hertz);
        return true;
    }
}

/// <summary>
/// Statusbyte E7: Bit 7 gesetzt = Rauschsperre zu = Kanal FREI (Annahme für Bandscan).
/// </summary>
public readonly record struct RxStatus(byte Raw)
{
    /// <summary>
    /// Bit 7 clear means squelch open, which is reported as busy; raw 0x85 is free with meter value
    /// 5.
    /// </summary>
    public bool SquelchOpen => (Raw & 0x80) == 0;
    public bool Busy => SquelchOpen;
    public int MeterRaw => Raw & 0x1F;
    public string German => SquelchOpen
        ? $"Belegt (Rauschsperre offen, E7 Bit7=0, Roh {Raw:X2})"
        : $"Frei (Rauschsperre zu, E7 Bit7=1, Roh {Raw:X2})";

    public static RxStatus Decode(byte raw) => new(raw);
}

/// <summary>
/// TX-Status F7: Bit 7 = 0 → Senden; Bit 7 = 1 → Empfang.
/// (Keine PTT-Steuerung.)
/// </summary>
public readonly record struct TxStatus(byte Raw)
{
    /// <summary>
    /// Bit 7 clear means transmitting; the low five bits are the power meter value.
    /// </summary>
    public bool CatPttTx => (Raw & 0x80) == 0;
    public int PowerMeterRaw => Raw & 0x1F;
    public string German => CatPttTx
        ? $"Senden laut F7 (Bit7=0, Roh {Raw:X2})"
        : $"Empfang laut F7 (Bit7=1, Roh {Raw:X2})";

    public static TxStatus Decode(byte raw) => new(raw);
}
