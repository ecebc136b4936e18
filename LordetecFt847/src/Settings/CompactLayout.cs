/*
 * Computes the compact window's size by measuring every caption it shows through the caller's
 * measure callback, which takes text, point size and bold flag. Widths and paddings are scaled for
 * DPI and then summed. Each measurement is also recorded as a FittedControl in one shared list,
 * and the returned plan carries that list. The widest of five rows sets the client width: title,
 * header, serial and frequency row, timing columns, and lamps. The stacked row heights, gaps and
 * footer set the client height, and every call measures everything again.
 */
namespace Lordetec.Ft847.Settings;

/// <summary>One control’s measured text and the width it is allocated by the plan.</summary>
public readonly record struct FittedControl(string Name, int TextWidth, int AllocatedWidth);

/// <summary>A measured text's size in pixels, as the measure callback of <see cref="CompactLayout.Build"/> returns it.</summary>
public readonly record struct TextSize(int Width, int Height);

/// <summary>
/// Sizes the compact window from the fonts the operator will see, so a translation that
/// outgrows its space widens the window instead of truncating text.
/// </summary>
public static class CompactLayout
{
    /// <summary>
    /// Margin on each side, counted twice in both client width and client height.
    /// </summary>
    public const int Pad = 8;
    public const int Gap = 4;
    /// <summary>Width reserved beside a checkbox for its glyph.</summary>
    public const int CheckGlyph = 18;
    /// <summary>Width of a combo’s drop-down arrow.</summary>
    public const int Arrow = 17;
    public const int Footer = 20;
    /// <summary>
    /// Serves as the window frame width, the minimum text height, and extra width for buttons and
    /// the info text.
    /// </summary>
    public const int ChromeWidth = 16;
    public const int ChromeHeight = 39;

    /// <summary>
    /// Client size is the inner area; window size adds the scaled frame. Controls lists every
    /// measured piece in measurement order.
    /// </summary>
    public readonly record struct Plan(
        int ClientWidth, int ClientHeight, int WindowWidth, int WindowHeight,
        IReadOnlyList<FittedControl> Controls);

    public static Plan Build(UiLanguage language, Func<string, float, bool, TextSize> measure, int dpi = 96)
    {
        // At the default of 96 dpi the scale is 1, so every S value equals its input.
        double scale = dpi / 96.0;
        // Scales a 96-dpi pixel value, rounds it and floors it at 1; at 144 dpi S(17) is
        // Math.Round(25.5), which gives 26.
        int S(int px) => Math.Max(1, (int)Math.Round(px * scale));
        var pieces = new List<FittedControl>();
        // Appends the measured width plus extra to pieces and returns that new entry, so callers
        // read AllocatedWidth from the same record the plan keeps.
        FittedControl Fit(string name, string text, float pt, bool bold, int extra)
        {
            var text_size = measure(text, pt, bold);
            int allocated = text_size.Width + extra;
            pieces.Add(new FittedControl(name, text_size.Width, allocated));
            return pieces[^1];
        }
        int Wide(string text, float pt, bool bold) => measure(text, pt, bold).Width;
        // Keeps any line at least S(ChromeWidth) high, even when the font measures shorter.
        int High(string text, float pt, bool bold) =>
            Math.Max(S(ChromeWidth), measure(text, pt, bold).Height);
        FittedControl Button(string name, string key)
        {
            string text = UiPhrases.Get(language, key);
            return Fit(name, text, 12, true, S(ChromeWidth));
        }
        // Records the lamp as a piece but hands back only its allocated width, with S(22) added
        // for the lamp itself.
        int Lamp(string name, string text) => Fit(name, text, 10, false, S(22)).AllocatedWidth;
        int arrow = S(Arrow);

        pieces = [];
        var title = Fit("title",
            "FT-847 Crossband-Repeater", 18, true, 0);
        var sat = Fit("sat", UiPhrases.Get(language, "sat"), 11, true, S(CheckGlyph));
        var menu41 = Fit("menu41", UiPhrases.Get(language, "menu41"), 11, true, S(CheckGlyph));
        var hint = Fit("xrptHint", UiPhrases.Get(language, "xrptHint"), 9, false, 0);
        // The language combo is as wide as the widest language name.
        var languageLabel = Fit("languageLabel", UiPhrases.Get(language, "languageCaption"), 10, false, 0);
        // Keeps the strictly widest stored language name, so ties stay with the first; if no name
        // measures wider than 0, "Deutsch" is used.
        string widest = "Deutsch"; int widest_width = 0;
        foreach (string value in UiLanguageNames.All.Select(UiLanguageNames.Store)) {
            int width = Wide(value, 10, false);
            if (width > widest_width) { widest_width = width; widest = value; }
        }
        // The combo gets room for the widest name, the arrow and S(12).
        var language_choice = Fit("language", widest, 10, false, arrow + S(12));
        var info = Fit("info", UiPhrases.Get(language, "info"), 10, false, S(ChromeWidth));
        var portLabel = Fit("portLabel", UiPhrases.Get(language, "portLabel"), 10, false, 0);
        var port = Fit("ports", "COM7", 10, false, arrow + S(8));
        var baudLabel = Fit("baudLabel", UiPhrases.Get(language, "baudLabel"), 10, false, 0);
        var baud = Fit("bauds", "57600", 10, false, arrow + S(10));
        var vhfLabel = Fit("vhfLabel", UiPhrases.Get(language, "vhfLabel"), 10, false, 0);
        var vhf = Fit("vhf", "145.325000", 10, false, S(24));
        var uhfLabel = Fit("uhfLabel", UiPhrases.Get(language, "uhfLabel"), 10, false, 0);
        var uhf = Fit("uhf", "433.325000", 10, false, S(24));
        var fm = Fit("fm", "FM", 10, true, S(8));

        // The six time combos, each as wide as its longest caption or its label,
        // whichever is wider.
        string[] control_names = { "dwell", "tail", "debounce", "settle", "watch", "busy" };
        // Must stay in the same order as control_names, because index i pairs a combo name with
        // its option set.
        var choices = new[] { TimeChoices.Dwell, TimeChoices.Tail, TimeChoices.Debounce, TimeChoices.Settle,
                              TimeChoices.Supervisory, TimeChoices.MaxBusy };
        int column_width = 0, timing_row_height = 0;
        for (int i = 0; i < control_names.Length; i++)
        {
            string caption_key = control_names[i] + "Label";
            var label = Fit(caption_key, UiPhrases.Get(language, caption_key), 10, false, 0);
            int combo_text = 0;
            int combo_height = S(ChromeWidth);
            foreach (var choice in choices[i])
            {
                var size = measure(choice.Caption(language), 10, false);
                combo_text = Math.Max(combo_text, size.Width);
                combo_height = Math.Max(combo_height, size.Height);
                // Each option caption becomes its own piece under the combo's name.
                pieces.Add(new FittedControl(control_names[i], size.Width, size.Width + arrow + S(8)));
            }
            // At 96 dpi, a 60 px label and a 40 px widest caption give max(60, 40 + 17 + 8) = 65.
            int field_width = Math.Max(label.AllocatedWidth, combo_text + arrow + S(8));
            column_width += field_width;
            // Keeps the tallest stack, measured as label height, then S(2), then combo height,
            // then S(4).
            timing_row_height = Math.Max(timing_row_height,
                label.AllocatedWidth < 0 ? 0 : High(UiPhrases.Get(language, caption_key), 10, false) + S(2) + combo_height + S(4));
        }
        // Five gaps separate the six columns.
        column_width += S(Gap) * (control_names.Length - 1);

        var startCaption = Button("run", "start");
        var stopCaption = Fit("runLabel", UiPhrases.Get(language, "stop"), 14, true, S(24));
        // Sized to fit both the start and stop captions and never narrower than S(120).
        int start_width = Math.Max(Math.Max(startCaption.AllocatedWidth, stopCaption.AllocatedWidth), S(120));
        int start_height = S(40);
        // The live cell paints three lamps side by side.
        int live_lamps = Lamp("link", UiPhrases.Get(language, "linkIdle")) +
                         Lamp("direction", "RX: UHF  TX: VHF") +
                         Lamp("faultLamp", UiPhrases.Get(language, "faultIdle")) + S(Gap) * 2;
        int lamp_height = High(UiPhrases.Get(language, "linkIdle"), 10, false) + S(4);
        int toggles_width =
            Math.Max(Math.Max(sat.AllocatedWidth, menu41.AllocatedWidth), hint.AllocatedWidth) + S(ChromeWidth);
        int selector_width =
            Math.Max(languageLabel.AllocatedWidth, Math.Max(language_choice.AllocatedWidth, info.AllocatedWidth));
        int header_width = toggles_width + start_width + S(8) + selector_width;
        int incoming_height = High("Ag", 10, false);
        // The taller of two stacks: the start button plus one text line and S(16), or three text
        // lines plus S(24).
        int header_height = Math.Max(start_height + incoming_height + S(ChromeWidth), incoming_height * 3 + S(24));
        int control_width = portLabel.AllocatedWidth + port.AllocatedWidth + baudLabel.AllocatedWidth +
                            baud.AllocatedWidth + vhfLabel.AllocatedWidth + vhf.AllocatedWidth +
                            uhfLabel.AllocatedWidth + uhf.AllocatedWidth + fm.AllocatedWidth + S(Gap) * 8;
        int timing_height = Math.Max(S(28), High("Ag", 10, false) + S(10));
        // At 96 dpi, a widest row of 600 px gives 616.
        int client_width = S(Pad) * 2 + new[] {
            title.AllocatedWidth,
            header_width,
            control_width,
            column_width,
            live_lamps}.Max();
        // Six S(Gap) gaps separate the stacked rows, and S(Footer) reserves the bottom strip.
        int client_height = S(Pad) * 2 + S(Gap) * 6 + High("FT-847 Crossband-Repeater", 18, true) +
                            header_height + timing_height + timing_row_height + S(12) + lamp_height + S(Footer);
        // The window adds the scaled frame, so at 96 dpi a 616 px client becomes 632 px wide and
        // the height grows by 39.
        return new Plan(client_width, client_height, client_width + S(ChromeWidth), client_height + S(ChromeHeight), pieces);
    }
}
