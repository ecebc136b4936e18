using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.IO;

/// <summary>Benannte Herkunft. Es gibt keine namenlose Senderegung.</summary>
public enum FrameSource
{
    /// <summary>Nur-Lesen-Probe. Sendet Lesebefehle, niemals einen Umschalt-Opcode.</summary>
    Lesen,
    Scharf,
    Beobachten,
    Simulation,
    Hinweis,
    /// <summary>Notes of the program itself (settings, window).</summary>
    Local
}

public enum FrameDirection
{
    Tx,
    Rx,
    NotSent
}

/// <summary>
/// Eintrag im Rohframe-Log. Der Hex-Dump steht in einem eigenen Feld, damit ALLE Bytes
/// auf einen Blick sichtbar sind.
/// </summary>
public sealed class FrameLogEntry
{
    public required DateTimeOffset Timestamp { get; init; }
    public required FrameSource Source { get; init; }
    public required FrameDirection Direction { get; init; }
    public required string Hex { get; init; }
    public required string Meaning { get; init; }
    public byte? Opcode { get; init; }

    public string Line =>
        $"{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz}  {Source,-11}  {Direction,-7}  {Hex,-14}  {Meaning}";
}

/// <summary>
/// Roter Faden des Schauens. Es gibt kein Senden, das nicht hier erscheint.
/// </summary>
public sealed class FrameLog
{
    private readonly object _gate = new();
    private readonly List<FrameLogEntry> _entries = [];

    /// <summary>
    /// This is raised once per Append or Note, on the appending thread.
    /// </summary>
    public event Action? Changed;

    public void Append(FrameSource source, FrameDirection direction, ReadOnlySpan<byte> bytes, string meaning)
    {
        // The span is copied before the lock is taken. The hex text and the opcode both come from
        // this copy.
        var copy = bytes.ToArray();
        lock (_gate)
        {
            // A single byte is its own opcode. Five or more bytes take index 4, so 00 00 00 00 88
            // gives 0x88. Notes and 2 to 4 bytes give null. Received answers also fill this field,
            // which is why TxOpcodes filters on direction. The timestamp is local time with
            // offset.
            _entries.Add(new FrameLogEntry
            {
                Timestamp = DateTimeOffset.Now,
                Source = source,
                Direction = direction,
                Hex = HexFormat.Format(copy),
                Meaning = meaning,
                Opcode = copy.Length switch
                {
                    1 => copy[0],
                    >= 5 => copy[4],
                    _ => null
                }
            });
        }
        // Außerhalb der Sperre melden, damit Abonnenten nicht unter dieser Sperre laufen.
        Changed?.Invoke();
    }

    /// <summary>Ein nicht gesendeter Eintrag: Leitungsstatus als Nachricht im Log.</summary>
    public void Note(FrameSource source, string meaning)
    {
        Append(source, FrameDirection.NotSent, ReadOnlySpan<byte>.Empty, meaning);
    }

    public IReadOnlyList<FrameLogEntry> Snapshot()
    {
        lock (_gate)
        {
            // It returns a copy, so readers can enumerate without holding the lock while appends
            // continue.
            return _entries.ToArray();
        }
    }

    /// <summary>Alle gesendeten Opcodes, für den Nachweis in der Probe und in den Tests.</summary>
    public IEnumerable<byte> TxOpcodes(FrameSource? source = null)
    {
        // This is lazy: the snapshot is taken on first enumeration, not when TxOpcodes is called.
        foreach (var entry in Snapshot())
        {
            if (entry.Direction != FrameDirection.Tx || entry.Opcode is null)
            {
                continue;
            }

            if (source is not null && entry.Source != source.Value)
            {
                continue;
            }

            yield return entry.Opcode.Value;
        }
    }
}
