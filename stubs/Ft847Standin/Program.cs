// Stand-in for the Yaesu FT-847 on its CAT line: the radio is a device and is not rebuilt. It reads
// 5-byte CAT frames (P1-P4, opcode last) on standard input and answers on standard output as the
// radio does, from the state it keeps. socat joins it to a pseudo-terminal (stubs/start.sh).
// The squelch is open while the control file named as the first argument exists. Every frame is
// written to standard error in hex and by name.
using System.Globalization;

var squelchFile = args.Length > 0 ? args[0] : "/tmp/ft847-squelch-open";
var input = Console.OpenStandardInput();
var output = Console.OpenStandardOutput();
var radio = new Radio();
var frame = new byte[5];
Console.Error.WriteLine($"FT-847 stand-in ready, squelch opens while {squelchFile} exists.");
while (ReadFrame(frame))
{
    var answer = radio.Handle(frame, File.Exists(squelchFile), out var meaning);
    Console.Error.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff}  {1}  {2}{3}",
        DateTime.Now, Hex(frame), meaning, answer.Length > 0 ? "  -> " + Hex(answer) : ""));
    if (answer.Length > 0)
    {
        output.Write(answer, 0, answer.Length);
        output.Flush();
    }
}

bool ReadFrame(byte[] buffer)
{
    for (var filled = 0; filled < buffer.Length;)
    {
        var count = input.Read(buffer, filled, buffer.Length - filled);
        if (count <= 0) return false;
        filled += count;
    }
    return true;
}

static string Hex(byte[] bytes) => string.Join(" ", bytes.Select(value => value.ToString("X2", CultureInfo.InvariantCulture)));

internal sealed class Radio
{
    private bool _catOn, _satelliteOn, _pttOn;
    private readonly long[] _hertz = [145_325_000, 433_325_000, 145_325_000];   // main, SAT RX, SAT TX
    private readonly byte[] _mode = [0x08, 0x08, 0x08];                          // FM

    public byte[] Handle(byte[] frame, bool squelchOpen, out string meaning)
    {
        var opcode = frame[4];
        if (!_catOn && opcode != 0x00)
        {
            meaning = Name(opcode) + " (ignored: CAT is off)";
            return [];
        }
        meaning = Name(opcode);
        switch (opcode)
        {
            case 0x00: _catOn = true; break;
            case 0x80: _catOn = false; break;
            case 0x4E: _satelliteOn = true; break;
            case 0x8E: _satelliteOn = false; break;
            case 0x08: _pttOn = true; break;
            case 0x88: _pttOn = false; break;
            case 0x01 or 0x11 or 0x21:
                if (TryDecode(frame, out var hertz)) _hertz[opcode >> 4] = hertz;
                meaning += " " + (hertz / 1e6).ToString("0.000000", CultureInfo.InvariantCulture) + " MHz";
                break;
            case 0x07 or 0x17 or 0x27: _mode[opcode >> 4] = frame[0]; break;
            // Squelch: bit 7 set = closed; the low bits carry the S meter.
            case 0xE7: return [squelchOpen ? (byte)0x0C : (byte)0x80];
            // Transmit: bit 7 clear = sending; with SAT on, menu 41 X-RPT sends while the squelch is open.
            case 0xF7: return [_pttOn || (_satelliteOn && squelchOpen) ? (byte)0x0A : (byte)0x80];
            case 0x03 or 0x13 or 0x23: return [.. Encode(_hertz[opcode >> 4]), _mode[opcode >> 4]];
        }
        return [];
    }

    private static bool TryDecode(byte[] frame, out long hertz)
    {
        hertz = 0;
        for (var i = 0; i < 4; i++)
        {
            if (frame[i] >> 4 > 9 || (frame[i] & 0x0F) > 9) return false;
            hertz = hertz * 100 + (frame[i] >> 4) * 10 + (frame[i] & 0x0F);
        }
        hertz *= 10;
        return true;
    }

    private static byte[] Encode(long hertz)
    {
        var digits = (hertz / 10).ToString("D8", CultureInfo.InvariantCulture);
        return Enumerable.Range(0, 4).Select(i => (byte)(((digits[2 * i] - '0') << 4) | (digits[2 * i + 1] - '0'))).ToArray();
    }

    private static string Name(byte opcode) => opcode switch
    {
        0x00 => "CAT ON", 0x80 => "CAT OFF", 0x4E => "SAT ON", 0x8E => "SAT OFF",
        0x08 => "PTT ON", 0x88 => "PTT OFF",
        0x01 => "set main frequency", 0x11 => "set SAT RX frequency", 0x21 => "set SAT TX frequency",
        0x07 => "set main mode", 0x17 => "set SAT RX mode", 0x27 => "set SAT TX mode",
        0xE7 => "read RX status", 0xF7 => "read TX status",
        0x03 => "read main frequency", 0x13 => "read SAT RX frequency", 0x23 => "read SAT TX frequency",
        _ => "unknown opcode"
    };
}
