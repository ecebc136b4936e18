using System.Security.Cryptography;
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Safety;

/// <summary>
/// Checks that the callsign and the authorship lines in every interface language are present
/// and unchanged.
/// </summary>
/// <remarks>
/// The material is not compared as text. It must contain the callsign at least eight times, and
/// its SHA-256 digest must match the expected one.
/// </remarks>
public static class CallsignGuard
{
    public const string Callsign = "LORDETEC";

    private static readonly byte[] Expected =
    [
        0x98, 0x3b, 0x66, 0xd1, 0xa1, 0x98, 0xc0, 0x40,
        0x37, 0x7f, 0x62, 0x14, 0xe6, 0x59, 0x64, 0xb7,
        0x4c, 0x25, 0xcf, 0xe0, 0x27, 0xc7, 0xd1, 0x4d,
        0x9f, 0x16, 0xb3, 0xf8, 0x42, 0x60, 0x0e, 0x20
    ];

    /// <summary>The material the digest is taken over: callsign and authorship, in every language.</summary>
    public static string Canonical()
    {
        var parts = new List<string> { Callsign, "© LORDETEC 2026" };

        foreach (var language in UiLanguageNames.All)
        {
            parts.Add(OperatorText.Legal(language));
            parts.Add(UiPhrases.Get(language, "callsignBroken"));
        }

        // Parts are joined with the record separator in a fixed order, so changing any text, the
        // language order or the separator changes the digest and Intact() returns false.
        return string.Join("\u001e", parts);
    }

    public static bool Intact() => Intact(Canonical());

    public static bool Intact(string material)
    {
        var count = 0;
        var index = 0;

        // Counts non-overlapping, case-sensitive matches, because the search resumes after each
        // whole match.
        while ((index = material.IndexOf(Callsign, index, StringComparison.Ordinal)) >= 0)
        {
            count++;
            index += Callsign.Length;
        }

        // Fewer than eight matches fails before any hashing. The two fixed parts supply only two,
        // so the rest must come from the language texts.
        if (count < 8) return false;

        // The comparison takes the same time wherever the bytes differ, and returns false if the
        // lengths differ.
        return CryptographicOperations.FixedTimeEquals(
            SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(material)), Expected);
    }
}

/// <summary>
/// The operator's everyday tune: what the radio is switched to when a connection is made.
/// </summary>
/// <remarks>
/// The satellite switch is not part of this — it is its own separate action
/// (<see cref="SatPulse"/>).
/// </remarks>
public static class ConnectTune
{
    /// <summary>Connecting does not switch satellite mode on.</summary>
    public const bool SendsSatelliteOn = false;

    /// <summary>Connecting does not set the operating mode.</summary>
    public const bool SendsMode = false;

    /// <summary>The listening direction right after connecting.</summary>
    public static ListenDirection InitialDirection => ListenDirection.ReceiveOnB;

    /// <summary>
    /// The two set-frequency frames sent on connect, ordered by the initial listening direction.
    /// </summary>
    public static (CatFrame FrequencyA, CatFrame FrequencyB) Frames(RadioFrequency frequencyA, RadioFrequency frequencyB)
    {
        // With ReceiveOnB, the first frame (0x21, transmit) carries frequencyA and the second
        // (0x11, receive) carries frequencyB, so the radio listens where InitialDirection says.
        var inOrder = InitialDirection == ListenDirection.ReceiveOnB
            ? (Receive: frequencyB, Transmit: frequencyA)
            : (Receive: frequencyA, Transmit: frequencyB);

        return (CatFrame.SetFrequency(inOrder.Transmit.Hertz, CatOpcode.SetSatTxFrequency),
                CatFrame.SetFrequency(inOrder.Receive.Hertz, CatOpcode.SetSatRxFrequency));
    }

    /// <summary>Connecting: the CAT enable, then the tune — nothing else.</summary>
    public static void SendOnConnect(ReadOnlyCatSession session, LiveCatTransport transport,
        RadioFrequency frequencyA, RadioFrequency frequencyB)
    {
        // CAT is enabled only once per session, so reconnecting sends only the frequency pair.
        if (!session.CatOnSent)
        {
            session.EnableCat(true);
        }

        SendPair(transport, frequencyA, frequencyB);
    }

    /// <summary>The tune on its own: both frequency frames.</summary>
    public static void SendPair(LiveCatTransport transport, RadioFrequency frequencyA, RadioFrequency frequencyB)
    {
        // The gate is opened for tuning before either frame is sent.
        transport.Gate.BeginTune();

        var (frameA, frameB) = Frames(frequencyA, frequencyB);
        // The frame order is fixed: the 0x21 frame is sent before the 0x11 frame.
        transport.Transact(frameA, 0, FrameSource.Scharf);
        transport.Transact(frameB, 0, FrameSource.Scharf);
    }

    /// <summary>Idle when bit 7 is set in both status bytes.</summary>
    public static bool KnownIdle(byte rxStatus, byte txStatus) => (rxStatus & 0x80) != 0 && (txStatus & 0x80) != 0;
}

/// <summary>The CAT->SAT pulse: a deliberate pulse, never held, only ever used on its own.</summary>
public static class SatPulse
{
    /// <summary>CAT on.</summary>
    public static readonly byte[] CatOn = new byte[5];

    /// <summary>Satellite mode on.</summary>
    public static readonly byte[] SatelliteOn = [0x00, 0x00, 0x00, 0x00, CatOpcode.SatelliteOn];

    /// <summary>CAT off.</summary>
    public static readonly byte[] CatOff = [0x00, 0x00, 0x00, 0x00, CatOpcode.CatOff];

    /// <summary>
    /// CAT on, satellite mode on, then CAT off — each as its own fixed frame.
    /// </summary>
    public static void Send(LiveCatTransport transport)
    {
        transport.Gate.BeginSatPulse();

        try
        {
            // The last bytes 0x00, 0x4E and 0x80 match CatOn, SatelliteOn and CatOff. The pulse
            // ends with CAT off.
            transport.Transact(CatFrame.Fixed(CatOpcode.CatOn), 0, FrameSource.Scharf);
            transport.Transact(CatFrame.Fixed(CatOpcode.SatelliteOn), 0, FrameSource.Scharf);
            transport.Transact(CatFrame.Fixed(CatOpcode.CatOff), 0, FrameSource.Scharf);
        }
        finally
        {
            // The gate closes even if a send throws, so a failed pulse does not leave it open.
            transport.Gate.Close();
        }
    }
}

/// <summary>The port release: the front-panel return sequence, nothing more.</summary>
public static class PortRelease
{
    public static readonly byte[] PttOff = [0x00, 0x00, 0x00, 0x00, CatOpcode.PttOff];
    public static readonly byte[] SatelliteOff = [0x00, 0x00, 0x00, 0x00, CatOpcode.SatelliteOff];
    public static readonly byte[] CatOff = [0x00, 0x00, 0x00, 0x00, CatOpcode.CatOff];

    /// <summary>Sends the front-panel return sequence.</summary>
    public static void Send(LiveCatTransport transport, FrameLog log) => FrontPanelReturn.Send(transport, log);
}
