using System.Collections.Generic;

namespace Lordetec.Ft847.Settings;

/// <summary>
/// Durable operator configuration. A new instance holds the defaults: the default frequency pair,
/// 57600 baud and each timing on a preset of its combo.
/// </summary>
public sealed class OperatorSettings
{
    public string? Hinweis { get; set; }
    public string? PortHint { get; set; }
    public int BaudHint { get; set; } = Protocol.BaudRatePolicy.ConfirmedBaud;
    public string? Region { get; set; }
    public string? FrequencyA { get; set; } = "145.325000";
    public string? FrequencyB { get; set; } = "433.325000";
    public bool Dtr { get; set; }
    public bool Rts { get; set; }
    public int DebounceMs { get; set; } = 400;   // 100…10000 ms
    /// <summary>Hang time in ms.</summary>
    public int HangMs { get; set; } = 2000;      // 0…30000 ms
    public int DwellMs { get; set; } = 3000;     // 500…60000 ms
    public int PostCommandGapMs { get; set; } = Protocol.CatLineSettings.MinimumPostCommandGapMs; // 50…2000 ms
    public int ReadTimeoutMs { get; set; } = Protocol.CatLineSettings.MaxInterByteGapMs;    // 200…10000 ms
    public int PollIntervalMs { get; set; } = 500;   // 500…10000 ms
    /// <summary>Supervisory shutdown minutes; 0 means "off" (localized as AUS/OFF in the UI).</summary>
    public int SupervisoryMinutes { get; set; }  // 0…120 min
    public int StuckBusySeconds { get; set; } = 60; // 5…300 s
    public int SettleMs { get; set; } = 200;   // 0…2000 ms
    public bool RememberSettings { get; set; }
    /// <summary>
    /// Auto-connect the CAT port at startup.
    /// </summary>
    public bool ConnectOnStartup { get; set; } = true;
    public bool StartRepeaterAfterConnect { get; set; }
    public bool AlwaysOnTop { get; set; }
    public bool ShowLog { get; set; }
    public string? Language { get; set; }
    /// <summary>
    /// Both favorite lists start empty rather than null.
    /// </summary>
    public List<string> VhfFavorites { get; set; } = new();
    public List<string> UhfFavorites { get; set; } = new();

    /// <summary>First timing value out of its valid range, or null when all are acceptable.</summary>
    public static string? TimingError(OperatorSettings settings) =>
        TimingError(settings, UiLanguage.German);

    /// <summary>
    /// Checks run in a fixed order, and only the first failing value is reported. Bounds are
    /// inclusive, so 100 and 10000 both pass for debounce. Gap, read timeout and poll interval are
    /// checked here but never snapped to presets.
    /// </summary>
    public static string? TimingError(OperatorSettings settings, UiLanguage language)
    {
        int value = settings.DebounceMs;
        if (value < 100 || value > 10000) return UiPhrases.Get(language, "timingDebounce");
        value = settings.HangMs;
        if (value is < 0 or > 30000) return UiPhrases.Get(language, "timingHang");
        value = settings.DwellMs;
        if (value is < 500 or > 60000) return UiPhrases.Get(language, "timingDwell");
        value = settings.PostCommandGapMs;
        if (value is < 50 or > 2000) return UiPhrases.Get(language, "timingGap");
        value = settings.ReadTimeoutMs;
        if (value is < 200 or > 10000) return UiPhrases.Get(language, "timingRead");
        value = settings.PollIntervalMs;
        if (value is < 500 or > 10000) return UiPhrases.Get(language, "timingPoll");
        value = settings.SupervisoryMinutes;
        if (value is < 0 or > 120) return UiPhrases.Get(language, "timingWatch");
        value = settings.StuckBusySeconds;
        if (value is < 5 or > 300) return UiPhrases.Get(language, "timingBusy");
        value = settings.SettleMs;
        if (value is < 0 or > 2000) return UiPhrases.Get(language, "timingSettle");
        return null;
    }

    /// <summary>
    /// Moves every timing value to the nearest combo choice, returning one snap per
    /// value that actually moved.
    /// </summary>
    public IReadOnlyList<PresetSnap> SnapToNearestPresets()
    {
        // Snaps run in this order, and the returned list follows it. The field names are fixed
        // German strings whatever the interface language.
        var snaps = new List<PresetSnap>();
        DwellMs = Snap(snaps, "Verweilzeit", DwellMs, TimeChoices.Dwell, "ms");
        HangMs = Snap(snaps, "Nachlauf", HangMs, TimeChoices.Tail, "ms");
        DebounceMs = Snap(snaps, "Entprellung", DebounceMs, TimeChoices.Debounce, "ms");
        SettleMs = Snap(snaps, "Setzzeit", SettleMs, TimeChoices.Settle, "ms");
        SupervisoryMinutes = Snap(snaps, "Abschalten nach", SupervisoryMinutes,
            TimeChoices.Supervisory, "min");
        StuckBusySeconds = Snap(snaps, "Belegt max.", StuckBusySeconds, TimeChoices.MaxBusy, "s");
        return snaps;
    }

    private static int Snap(List<PresetSnap> snaps, string field, int saved,
        TimeChoice[] choices, string unit)
    {
        // choices must not be empty, since NearestIndex would return 0 and the indexing would
        // throw. Example: HangMs 1200 against Tail gives distances 800, 700 and 1200, so it
        // becomes 500.
        TimeChoice nearest = choices[TimeChoices.NearestIndex(choices, saved)];
        // A value already on a choice adds no snap and comes back unchanged.
        if (nearest.Amount != saved)
            snaps.Add(new PresetSnap(field, saved, nearest.Amount, nearest.Label, unit));
        return nearest.Amount;
    }
}

/// <summary>A stored timing that was moved to the nearest preset: field name, saved amount, amount and label in use.</summary>
public readonly record struct PresetSnap(string Field, int Saved, int Amount, string Label, string Unit)
{
    /// <summary>The "snapPattern" phrase: {0} field, {1} saved amount, {2} unit, {3} label in use as the combo shows it.</summary>
    public string Text(UiLanguage language) => string.Format(System.Globalization.CultureInfo.InvariantCulture,
        UiPhrases.Get(language, "snapPattern"), Field, Saved, Unit, new TimeChoice(Label, Amount).Caption(language));
}

/// <summary>One selectable timing amount; the label is German.</summary>
public readonly record struct TimeChoice(string Label, int Amount, string? English = null)
{
    /// <summary>The label in the interface language.</summary>
    public string Caption(UiLanguage language) => Label switch
    {
        "AUS" => UiPhrases.Get(language, "presetOff"),
        "1 Min." => UiPhrases.Get(language, "busy1"),
        "3 Min." => UiPhrases.Get(language, "busy3"),
        "5 Min." => UiPhrases.Get(language, "busy5"),
        _ => Label,
    };
}

/// <summary>The option sets for the six timing combos.</summary>
public static class TimeChoices
{
    public static readonly TimeChoice[] Dwell =
    {
        new("3 s", 3000),
        new("1 s", 1000),
        new("500 ms", 500),
    };

    public static readonly TimeChoice[] Tail =
    {
        new("2 s", 2000),
        new("500 ms", 500),
        new("0 ms", 0),
    };

    public static readonly TimeChoice[] Debounce =
    {
        new("400 ms", 400),
        new("100 ms", 100),
    };

    public static readonly TimeChoice[] Settle =
    {
        new("200 ms", 200),
        new("0 ms", 0),
    };

    /// <summary>Supervisory shutdown in minutes; "AUS" (OFF) carries 0.</summary>
    public static readonly TimeChoice[] Supervisory =
    {
        new("AUS", 0, "OFF"),
        new("15 min", 15),
        new("30 min", 30),
        new("60 min", 60),
    };

    /// <summary>One to five minutes, in seconds.</summary>
    public static readonly TimeChoice[] MaxBusy =
    {
        new("1 Min.", 60, "1 min"),
        new("3 Min.", 180, "3 min"),
        new("5 Min.", 300, "5 min"),
    };

    /// <summary>
    /// An amount not offered yields 0, the first listed option. That is the largest option in
    /// Dwell, Tail, Debounce and Settle, but the smallest in Supervisory and MaxBusy.
    /// </summary>
    public static int IndexOf(TimeChoice[] choices, int amount)
    {
        for (int i = 0; i < choices.Length; i++)
        {
            if (choices[i].Amount == amount) return i;
        }
        return 0;
    }

    /// <summary>
    /// The closest option to amount: ties go to the smaller amount, and an amount
    /// below every option lands on the smallest.
    /// </summary>
    public static int NearestIndex(TimeChoice[] choices, int amount)
    {
        // An empty array returns 0.
        int best = 0, bestDistance = int.MaxValue;
        for (int i = 0; i < choices.Length; i++)
        {
            int distance = Math.Abs(choices[i].Amount - amount);
            // The tie rule compares amounts, not positions, so array order does not matter.
            // DwellMs 2000 is 1000 away from both 3000 and 1000, so it becomes 1000.
            // SupervisoryMinutes 45 becomes 30.
            if (distance < bestDistance || (distance == bestDistance && choices[i].Amount < choices[best].Amount))
            {
                best = i;
                bestDistance = distance;
            }
        }
        return best;
    }
}
