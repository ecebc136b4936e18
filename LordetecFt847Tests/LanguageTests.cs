using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Tests;

public class LanguageTests
{
    [Fact]
    public void Stored_names_parse_back_and_anything_else_is_german()
    {
        Assert.Equal([UiLanguage.German, UiLanguage.English, UiLanguage.Japanese, UiLanguage.Italian,
                      UiLanguage.French, UiLanguage.Spanish, UiLanguage.PortugueseBrazil], UiLanguageNames.All);
        foreach (var language in UiLanguageNames.All)
            Assert.Equal(language, UiLanguageNames.Parse(UiLanguageNames.Store(language)));

        Assert.Equal("Português (Brasil)", UiLanguageNames.Store(UiLanguage.PortugueseBrazil));
        Assert.Equal(UiLanguage.German, UiLanguageNames.Parse(null));
        Assert.Equal(UiLanguage.German, UiLanguageNames.Parse("english"));
    }

    [Fact]
    public void Every_table_has_exactly_the_english_keys()
    {
        var phraseKeys = UiPhrases.English.Keys.ToArray();
        var tipKeys = UiTips.For(UiLanguage.English).Keys.OrderBy(key => key, StringComparer.Ordinal).ToArray();
        Assert.Equal(69, phraseKeys.Length);
        foreach (var language in UiLanguageNames.All)
        {
            Assert.Equal(phraseKeys, UiPhraseTable(language).Keys);
            Assert.Equal(tipKeys, UiTips.For(language).Keys.OrderBy(key => key, StringComparer.Ordinal));
        }
        Assert.Equal(39, tipKeys.Length);
        Assert.Equal("Reads the port list again. A port already open stays open.", UiTips.For(UiLanguage.English)["refresh"]);
        Assert.StartsWith("Orange when the repeater runs", UiTips.For(UiLanguage.English)["rx"]);
        Assert.StartsWith("Latest notes and CAT lines", UiTips.For(UiLanguage.English)["log"]);
    }

    private static IReadOnlyDictionary<string, string> UiPhraseTable(UiLanguage language) => language switch
    {
        UiLanguage.German => UiPhrases.German,
        UiLanguage.English => UiPhrases.English,
        UiLanguage.Japanese => UiPhraseTables.Japanese,
        UiLanguage.Italian => UiPhraseTables.Italian,
        UiLanguage.French => UiPhraseTables.French,
        UiLanguage.Spanish => UiPhraseTables.Spanish,
        _ => UiPhraseTables.PortugueseBrazil,
    };

    [Fact]
    public void Frequency_and_timing_errors_come_in_the_chosen_language()
    {
        Assert.False(RadioFrequency.TryParseMhz("abc", UiLanguage.English, out _, out var error));
        Assert.Equal("The frequency is not a number. Example: 145.325000", error);

        var settings = new OperatorSettings { DebounceMs = 50 };
        Assert.Equal("Anti-rebond : 100 à 10000 ms.", OperatorSettings.TimingError(settings, UiLanguage.French));

        var relation = FrequencyValidator.Validate(new RadioFrequency(145_325_000), new RadioFrequency(144_800_000),
            BandProfile.Europa, UiLanguage.German);
        Assert.Equal(UiPhrases.German["freqSameBand"], relation.Message);
    }
}
