/*
 * Checks the pure rules beneath the repeater jobs: four-byte BCD frequency frames in 10 Hz steps,
 * parsing typed MHz text, validating a frequency pair against a band profile, and port and baud
 * selection that must end in an 8N2 line without flow control. It also covers the inclusive timing
 * ranges, snapping to the nearest dwell preset, and the lamp and caption logic driven by status
 * bytes. Error messages are compared with their German phrases looked up through UiPhrases keys,
 * so a test breaks if either the key or the rule changes.
 */
using Lordetec.Ft847.App;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Safety;
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Tests;

/// <summary>The rules under the jobs: frequencies, port and baud, timings and lamps.</summary>
public class ProtocolTests
{
    [Fact]
    public void Bcd_encodes_and_decodes_in_10_hz_and_refuses_what_does_not_fit()
    {
        // 145 325 000 Hz is 14 532 500 tens of hertz, and packing those eight digits two per byte
        // gives 14 53 25 00.
        Assert.Equal(new byte[] { 0x14, 0x53, 0x25, 0x00 }, FrequencyBcd.Encode(145_325_000));
        // 999 999 990 Hz is the largest value whose tenths of hertz fill all eight digits. One 10
        // Hz step more, 1 000 000 000, needs a ninth digit and throws further down.
        Assert.True(FrequencyBcd.TryDecode(FrequencyBcd.Encode(999_999_990), out var largest));
        Assert.Equal(999_999_990, largest);
        Assert.Throws<ArgumentOutOfRangeException>(() => FrequencyBcd.Encode(-10));
        // 145 325 005 is not a whole number of 10 Hz steps, so it is refused rather than rounded.
        Assert.Throws<ArgumentOutOfRangeException>(() => FrequencyBcd.Encode(145_325_005));
        Assert.Throws<ArgumentOutOfRangeException>(() => FrequencyBcd.Encode(1_000_000_000));
        // A nibble of 0xA is not a decimal digit. A three-byte frame is too short. Both make
        // TryDecode return false instead of throwing.
        Assert.False(FrequencyBcd.TryDecode(new byte[] { 0x14, 0xA3, 0x25, 0x00 }, out _));
        Assert.False(FrequencyBcd.TryDecode(new byte[] { 0x14, 0x53, 0x25 }, out _));
        // The formatted text uses a comma as the decimal separator and always shows six decimal
        // places.
        Assert.Equal("145,325000 MHz", new RadioFrequency(145_325_000).FormatMhz());
    }

    /// <summary>
    /// A comma or a point is accepted as the decimal separator, with an optional MHz suffix in any
    /// case and surrounding blanks. More than six decimals gives freqFraction. Six decimals that
    /// leave a single hertz, such as 145.325005 MHz = 145 325 005 Hz, give freqResolution instead.
    /// </summary>
    [Theory]
    [InlineData("145,325 MHz", 145_325_000, null)]
    [InlineData(" 433.325mhz ", 433_325_000, null)]
    [InlineData("145.3250005", 0, "freqFraction")]
    [InlineData("145.325005", 0, "freqResolution")]
    [InlineData("", 0, "freqMissing")]
    [InlineData("-145", 0, "freqNegative")]
    [InlineData("145 MHz x", 0, "freqNotNumber")]
    public void Frequency_text_parses_with_comma_and_mhz_and_refuses_finer_than_10_hz(string text, long hertz, string? key)
    {
        var parsed = RadioFrequency.TryParseMhz(text, out var frequency, out var error);

        // On failure the frequency stays at 0 Hz and the error holds the phrase. On success the
        // error is the empty string, not null.
        Assert.Equal(key is null, parsed);
        Assert.Equal(hertz, frequency.Hertz);
        Assert.Equal(key is null ? "" : UiPhrases.German[key], error);
    }

    /// <summary>
    /// Both frequencies must fall inside a band of the profile, and in different bands. 50 MHz
    /// fails the range check. Two 2 m values, or the same value twice, fail as one band. The two
    /// accepted rows carry different message keys.
    /// </summary>
    [Theory]
    [InlineData(145_325_000, 50_000_000, false, "freqOutOfRange")]
    [InlineData(145_325_000, 144_800_000, false, "freqSameBand")]
    [InlineData(433_325_000, 433_325_000, false, "freqSameBand")]
    [InlineData(433_325_000, 145_325_000, true, "freqDefaults")]
    [InlineData(144_800_000, 438_500_000, true, "freqAccepted")]
    public void Frequency_pair_needs_both_bands_in_range(long a, long b, bool accepted, string key)
    {
        var result = FrequencyValidator.Validate(new RadioFrequency(a), new RadioFrequency(b), BandProfile.Europa);

        Assert.Equal((accepted, UiPhrases.German[key]), (result.Accepted, result.Message));
    }

    /// <summary>
    /// The lower edge is inside the band and the upper edge is outside: 144 000 000 counts as 2 m,
    /// but 146 000 000 does not. Profile names are matched regardless of case, as "usa" and "USA"
    /// show.
    /// </summary>
    [Theory]
    [InlineData("Europa", 144_000_000, BandId.TwoMeters)]
    [InlineData("Europa", 145_999_990, BandId.TwoMeters)]
    [InlineData("Europa", 146_000_000, BandId.None)]
    [InlineData("Europa", 143_999_990, BandId.None)]
    [InlineData("Europa", 439_999_990, BandId.SeventyCentimeters)]
    [InlineData("Europa", 440_000_000, BandId.None)]
    [InlineData("usa", 147_000_000, BandId.TwoMeters)]
    [InlineData("USA", 445_000_000, BandId.SeventyCentimeters)]
    public void Band_profile_ranges_are_half_open(string profile, long hertz, BandId band)
    {
        Assert.Equal(band, BandProfile.ByName(profile).Classify(new RadioFrequency(hertz)));
    }

    [Fact]
    public void Port_and_baud_are_chosen_explicitly_as_8n2()
    {
        // Entries are trimmed, duplicates are removed regardless of case, and empty names are
        // dropped. The rest sort as plain strings, so COM10 comes before COM3. The placeholder
        // always stays first.
        Assert.Equal(["(Wählen)", "COM10", "COM3"], PortSelection.ComboItems([" COM3", "com3", "COM10", ""], "(Wählen)"));
        Assert.Equal(2, PortSelection.InitialIndex(["(Bitte wählen)", "COM3", "com7"]));
        // The placeholder, an unoffered baud of 19200 and the parsed unread-menu choice are all
        // refused with ArgumentException. Only a real port and an offered baud yield a request,
        // and the request always has 8 data bits, no parity, 2 stop bits and no handshake.
        Assert.Throws<ArgumentException>(() => PortSelection.RequireExplicit("(Choose)", 57600, false, false));
        Assert.Throws<ArgumentException>(() => PortSelection.RequireExplicit("COM7", 19200, false, false));
        Assert.Throws<ArgumentException>(() => PortSelection.RequireExplicit("COM7", BaudRatePolicy.ParseSelection("(Menü 37 ablesen)"), false, false));
        Assert.Equal(new LineOpenRequest("COM7", 9600, false, false, 8, "None", 2, "None"),
            PortSelection.RequireExplicit(" COM7 ", BaudRatePolicy.ParseSelection("9600"), false, false));
        Assert.Equal(3, BaudRatePolicy.VisibleDefaultIndex);
    }

    /// <summary>
    /// Each row breaks exactly one of stop bits, parity or handshake. The constructor must throw
    /// InvalidOperationException for every one of them.
    /// </summary>
    [Theory]
    [InlineData(1, "None", "None")]
    [InlineData(2, "Even", "None")]
    [InlineData(2, "None", "RequestToSend")]
    public void Serial_stream_refuses_a_line_that_is_not_8n2_without_flow_control(int stopBits, string parity, string handshake)
    {
        var request = new LineOpenRequest("/dev/null", 57600, false, false, 8, parity, stopBits, handshake);

        Assert.Throws<InvalidOperationException>(() => new SerialByteStream(request));
    }

    /// <summary>
    /// The ranges are checked in the order debounce, hang, dwell, and only the first failure is
    /// reported. With debounce 99 and hang -1 only the debounce phrase appears. Debounce 10000,
    /// hang 30000 and dwell 500 all lie inside their ranges.
    /// </summary>
    [Theory]
    [InlineData(99, -1, 3000, "timingDebounce")]
    [InlineData(10000, -1, 3000, "timingHang")]
    [InlineData(100, 30000, 60001, "timingDwell")]
    [InlineData(100, 0, 500, null)]
    public void Timing_error_names_the_first_value_out_of_its_inclusive_range(int debounce, int hang, int dwell, string? key)
    {
        var settings = new OperatorSettings { DebounceMs = debounce, HangMs = hang, DwellMs = dwell };

        Assert.Equal(key is null ? null : UiPhrases.German[key], OperatorSettings.TimingError(settings));
    }

    [Fact]
    public void Timing_error_checks_gap_read_poll_and_the_busy_limit()
    {
        // Each property is set just past its limit while the rest keep their defaults: gap below
        // 50 ms, read above 10000 ms, poll below 500 ms, busy limit above 300 s.
        Assert.Equal(UiPhrases.German["timingGap"], OperatorSettings.TimingError(new OperatorSettings { PostCommandGapMs = 49 }));
        Assert.Equal(UiPhrases.German["timingRead"], OperatorSettings.TimingError(new OperatorSettings { ReadTimeoutMs = 10001 }));
        Assert.Equal(UiPhrases.German["timingPoll"], OperatorSettings.TimingError(new OperatorSettings { PollIntervalMs = 499 }));
        Assert.Equal(UiPhrases.German["timingBusy"], OperatorSettings.TimingError(new OperatorSettings { StuckBusySeconds = 301 }));
    }

    /// <summary>
    /// 2000 ms lies exactly between the presets 1000 and 3000, and the tie goes to 1000. At 2001
    /// the nearer preset is 3000. Values below or above the list clamp to its first and last
    /// preset.
    /// </summary>
    [Theory]
    [InlineData(2000, 1000)]
    [InlineData(2001, 3000)]
    [InlineData(-5, 500)]
    [InlineData(99999, 3000)]
    public void Nearest_dwell_preset_ties_to_the_smaller_amount(int amount, int nearest)
    {
        Assert.Equal(nearest, TimeChoices.Dwell[TimeChoices.NearestIndex(TimeChoices.Dwell, amount)].Amount);
    }

    /// <summary>
    /// A status bit counts as active when it is clear. With 0x80 in both bytes nothing lights.
    /// Unarmed lights nothing, whatever the bytes.
    /// </summary>
    [Theory]
    [InlineData(true, 0x7F, 0x80, true, true)]
    [InlineData(true, 0x80, 0x00, false, true)]
    [InlineData(true, 0x80, 0x80, false, false)]
    [InlineData(false, 0x00, 0x00, false, false)]
    public void Lamps_follow_the_active_low_status_bits(bool armed, byte e7, byte f7, bool receiving, bool transmitting)
    {
        Assert.Equal(receiving, RepeaterLamps.Receiving(armed, e7));
        Assert.Equal(transmitting, RepeaterLamps.Transmitting(armed, e7, f7));
    }

    [Fact]
    public void Lamp_captions_show_dashes_until_a_direction_is_commanded()
    {
        // Until frequencies have been commanded, both parts show a dash. ReceiveOnA maps to
        // receive VHF and transmit UHF. The transmit caption names the band only when its second
        // flag is set.
        Assert.Equal(("RX: —", "TX: —"), RepeaterLamps.DirectionParts(false, ListenDirection.ReceiveOnA));
        Assert.Equal("RX: VHF  TX: UHF", RepeaterLamps.DirectionCaption(true, ListenDirection.ReceiveOnA));
        Assert.Equal("Transmit", RepeaterLamps.TransmitCaption(true, false, ListenDirection.ReceiveOnB, UiLanguage.English));
        Assert.Equal("Senden: VHF", RepeaterLamps.TransmitCaption(true, true, ListenDirection.ReceiveOnB));
    }
}
