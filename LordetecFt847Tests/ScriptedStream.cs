using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Safety;

namespace Lordetec.Ft847.Tests;

/// <summary>
/// A serial line with a scripted radio behind it: E7 answers the squelch (Busy), F7 "receiving",
/// 03/13/23 a frequency in BCD with FM; set commands get no answer. Answers queued in Scripted
/// replace the radio's for the next frames.
/// </summary>
internal sealed class ScriptedStream : IByteStream
{
    private readonly Queue<byte> _input = new();
    public List<byte[]> Written { get; } = [];
    public Queue<byte[]> Scripted { get; } = new();
    public bool Busy { get; set; }
    public bool Silent { get; set; }
    public Exception? WriteFailure { get; set; }
    public string Name => "scripted";
    public bool IsOpen => true;
    public int BytesAvailable => _input.Count;
    public byte[] Opcodes => Written.Select(frame => frame[4]).ToArray();

    public void Arrive(params byte[] bytes)
    {
        foreach (var value in bytes) _input.Enqueue(value);
    }

    public void Write(ReadOnlySpan<byte> data)
    {
        if (WriteFailure is not null) throw WriteFailure;
        var frame = data.ToArray();
        Written.Add(frame);
        if (Silent) return;
        Arrive(Scripted.Count > 0 ? Scripted.Dequeue() : Answer(frame[4]));
    }

    private byte[] Answer(byte opcode) => opcode switch
    {
        0xE7 => [Busy ? (byte)0x0C : (byte)0x80],
        0xF7 => [0x80],
        0x03 or 0x13 or 0x23 => [.. FrequencyBcd.Encode(145_325_000), 0x08],
        _ => []
    };

    public int Read(Span<byte> buffer, TimeSpan wait, IClock clock)
    {
        if (_input.Count == 0)
        {
            clock.Consume(wait);
            return 0;
        }
        var count = 0;
        while (count < buffer.Length && _input.Count > 0) buffer[count++] = _input.Dequeue();
        return count;
    }
}

/// <summary>The classes joined as MainForm joins them, over a scripted stream and a manual clock.</summary>
internal sealed class Rig
{
    public static readonly RadioFrequency Vhf = new(145_325_000);
    public static readonly RadioFrequency Uhf = new(433_325_000);
    public readonly ScriptedStream Stream = new();
    public readonly ManualClock Clock = new();
    public readonly FrameLog Log = new();
    public readonly ArmGate Gate = new();
    public readonly LiveCatTransport Transport;
    public readonly ReadOnlyCatSession Session;
    public readonly RepeaterStateMachine Machine;

    public Rig()
    {
        Transport = new LiveCatTransport(Stream, Log, TimeSpan.FromMilliseconds(200), TimeSpan.FromMilliseconds(50), Clock, Gate);
        Session = new ReadOnlyCatSession(Transport, Log);
        Machine = new RepeaterStateMachine(new LiveCrossbandEndpoint(Transport, Gate, Log), new ExperimentalPlanExecutor(),
            Log, Clock, BandProfile.Europa);
    }

    /// <summary>Connect and start with the default timings: debounce 400 ms, hang 2 s, dwell 3 s, settle 200 ms, busy 60 s, shut down after OFF.</summary>
    public Rig Started(int supervisoryMinutes = 0)
    {
        ConnectTune.SendOnConnect(Session, Transport, Vhf, Uhf);
        Machine.Start(Vhf, Uhf, TimeSpan.FromMilliseconds(400), TimeSpan.FromMilliseconds(2000),
            TimeSpan.FromMilliseconds(3000), TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(60), TimeSpan.FromMinutes(supervisoryMinutes));
        Stream.Written.Clear();
        return this;
    }

    /// <summary>Ticks every 200 ms until the condition holds or the time is up; returns the time since the call.</summary>
    public TimeSpan TickUntil(Func<bool> done, TimeSpan limit)
    {
        var begin = Clock.UtcNow;
        while (!done() && Clock.UtcNow - begin < limit)
        {
            Clock.Advance(TimeSpan.FromMilliseconds(200));
            Machine.Tick();
        }
        return Clock.UtcNow - begin;
    }

    public bool FrequencySent => Stream.Opcodes.Any(opcode => opcode is 0x11 or 0x21);
}
