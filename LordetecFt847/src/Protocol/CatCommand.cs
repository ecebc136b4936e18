/*
 * Defines the five-byte CAT frame sent to the radio, the opcode constants that go in its last
 * byte, and helpers that name opcodes and print bytes as hex. Frames are built through the
 * CatFrame constructor or its factories, which refuse the PTT-on opcode. SetFrequency fills the
 * first four bytes from FrequencyBcd. IsAllowedOnLivePort and IsGatedStateChange sort opcodes into
 * groups, and HexFormat and CatFrame.Hex render bytes for display.
 */
namespace Lordetec.Ft847.Protocol;

/// <summary>
/// CAT-Frame: P1 P2 P3 P4 P5 (P5 = Opcode). PTT EIN (Opcode 08) ist gesperrt.
/// </summary>
public static class CatOpcode
{
    public const byte CatOn = 0x00;
    public const byte CatOff = 0x80;
    public const byte PttOn = 0x08;
    public const byte PttOff = 0x88;
    public const byte SatelliteOn = 0x4E;
    public const byte SatelliteOff = 0x8E;
    public const byte SetMainFrequency = 0x01;

    /// <summary>SAT RX-Frequenz setzen (P1..P4 BCD, 10 Hz).</summary>
    public const byte SetSatRxFrequency = 0x11;

    /// <summary>SAT TX-Frequenz setzen.</summary>
    public const byte SetSatTxFrequency = 0x21;

    /// <summary>SAT RX-Mode setzen (P1=Mode, FM=08).</summary>
    public const byte SetSatRxMode = 0x17;

    /// <summary>SAT TX-Mode setzen (P1=Mode, FM=08).</summary>
    public const byte SetSatTxMode = 0x27;
    public const byte FmData = 0x08;

    public const byte ReadRxStatus = 0xE7;
    public const byte ReadTxStatus = 0xF7;
    public const byte ReadMainFreqMode = 0x03;
    public const byte ReadSatRxFreqMode = 0x13;
    public const byte ReadSatTxFreqMode = 0x23;

    /// <summary>
    /// True only for CAT on/off and the five read opcodes; every set, SAT and PTT opcode returns
    /// false.
    /// </summary>
    public static bool IsAllowedOnLivePort(byte opcode) =>
        opcode == CatOn
        || opcode == CatOff
        || opcode == ReadRxStatus
        || opcode == ReadTxStatus
        || opcode == ReadMainFreqMode
        || opcode == ReadSatRxFreqMode
        || opcode == ReadSatTxFreqMode;

    /// <summary>
    /// A subset of what IsAllowedOnLivePort accepts: only CAT on and CAT off.
    /// </summary>
    public static bool IsGatedStateChange(byte opcode) =>
        opcode == CatOn || opcode == CatOff;

    /// <summary>
    /// Unlisted opcodes fall back to their hex value, e.g. 0x99 gives Opcode 0x99.
    /// </summary>
    public static string Name(byte opcode) => opcode switch
    {
        CatOn => "CAT EIN",
        CatOff => "CAT AUS",
        PttOn => "PTT EIN",
        PttOff => "PTT AUS",
        SatelliteOn => "SAT EIN",
        SatelliteOff => "SAT AUS",
        SetMainFrequency => "Frequenz Haupt-VFO setzen",
        SetSatRxFrequency => "Frequenz SAT-RX setzen",
        SetSatTxFrequency => "Frequenz SAT-TX setzen",
        SetSatRxMode => "Modus SAT-RX setzen",
        SetSatTxMode => "Modus SAT-TX setzen",
        ReadRxStatus => "RX-Status lesen",
        ReadTxStatus => "TX-Status lesen",
        ReadMainFreqMode => "Frequenz/Modus Haupt-VFO lesen",
        ReadSatRxFreqMode => "Frequenz/Modus SAT-RX lesen",
        ReadSatTxFreqMode => "Frequenz/Modus SAT-TX lesen",
        _ => $"Opcode 0x{opcode:X2}"
    };
}

/// <summary>
/// Value type for one CAT command; equality compares all five bytes.
/// </summary>
public readonly struct CatFrame : IEquatable<CatFrame>
{
    public byte B0 { get; }
    public byte B1 { get; }
    public byte B2 { get; }
    public byte B3 { get; }
    public byte Opcode { get; }

    /// <summary>
    /// Every constructor call rejects PttOn, but default(CatFrame) skips this and yields all zeros,
    /// which is the CatOn opcode.
    /// </summary>
    public CatFrame(byte b0, byte b1, byte b2, byte b3, byte opcode)
    {
        if (opcode == CatOpcode.PttOn)
            throw new InvalidOperationException("PTT EIN (Opcode 08) wird von dieser Software nie erzeugt.");
        B0 = b0;
        B1 = b1;
        B2 = b2;
        B3 = b3;
        Opcode = opcode;
    }

    public static CatFrame Fixed(byte opcode) => new(0, 0, 0, 0, opcode);

    /// <summary>Frequenz: 8 BCD → erste 4 Bytes P1–P4.</summary>
    public static CatFrame SetFrequency(long hertz, byte opcode)
    {
        // Encode throws for negative hertz, hertz not a multiple of 10, or more than 999,999,990
        // Hz. For example, 145,325,000 Hz becomes 14 53 25 00.
        var four = FrequencyBcd.Encode(hertz);
        return new CatFrame(four[0], four[1], four[2], four[3], opcode);
    }

    /// <summary>FM: P1=08, Rest 0, Opcode wie übergeben.</summary>
    public static CatFrame SetFm(byte opcode) => new(CatOpcode.FmData, 0, 0, 0, opcode);

    /// <summary>
    /// Wire order is P1 to P4, then the opcode last.
    /// </summary>
    public byte[] ToArray() => [B0, B1, B2, B3, Opcode];
    public string Hex => $"{B0:X2} {B1:X2} {B2:X2} {B3:X2} {Opcode:X2}";

    public bool Equals(CatFrame other) =>
        B0 == other.B0 && B1 == other.B1 && B2 == other.B2 && B3 == other.B3 && Opcode == other.Opcode;

    public override bool Equals(object? obj) => obj is CatFrame other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(B0, B1, B2, B3, Opcode);

    public static bool operator ==(CatFrame left, CatFrame right) => left.Equals(right);

    public static bool operator !=(CatFrame left, CatFrame right) => !left.Equals(right);
}

public static class HexFormat
{
    public static string Format(ReadOnlySpan<byte> data)
    {
        if (data.IsEmpty) return "";
        // Each byte takes two hex digits, with one space between bytes, so 3 bytes need 8 chars,
        // e.g. 14 53 AB.
        var chars = new char[data.Length * 3 - 1];
        var j = 0;
        for (var i = 0; i < data.Length; i++)
        {
            if (i > 0) chars[j++] = ' ';
            var b = data[i];
            chars[j++] = Nibble(b >> 4);
            chars[j++] = Nibble(b & 0x0F);
        }

        return new string(chars);
    }

    /// <summary>
    /// Maps 0 to 15 to uppercase hex digits; both callers pass only values in that range.
    /// </summary>
    private static char Nibble(int value) => (char)(value < 10 ? '0' + value : 'A' + (value - 10));
}
