/*
 * Sends one CAT frame at a time over an IByteStream, reads a fixed-length reply against a single
 * deadline, and logs every sent, received or refused frame in the FrameLog. Transact holds a lock
 * for the whole exchange, checks the live-port list and the ArmGate, refuses to start while unread
 * bytes wait, writes once and then reads until the expected count arrives or time runs out. Any
 * timeout, short read, stream error or leftover byte goes through FaultAndThrow, which marks the
 * link faulted. After that, each Transact call with a valid length throws CatLinkException.
 * DeclareFault lets callers mark the link broken for reasons found outside Transact, such as an
 * undecodable reply.
 */
using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.IO;

/// <summary>
/// Feldtauglicher Einbuchungspfad: feste Länge, 200-ms-Deadline, verworfene Leitung.
///
/// <para>Kein neuer Befehl nach Turbulenz. Kurzlesen, Zeitüberschreitung, Schnittstellenfehler oder
/// verabredungswidriger Zustand verwerfen die Leitung. Reparieren
/// im laufenden Betrieb ist nicht vorgesehen.</para>
///
/// <para>Nach einem Schreibfehler wird NICHT erneut gesendet — der Befehl könnte
/// angekommen sein und anderswo gewirkt haben.</para>
/// </summary>
public sealed class LiveCatTransport
{
    private readonly IByteStream _stream;
    private readonly FrameLog _log;
    private readonly TimeSpan _readTimeout;
    private readonly TimeSpan _postGap;
    private readonly IClock _clock;
    private readonly ArmGate _gate;
    /// <summary>
    /// Serialises Transact and DeclareFault, so one command's write, read and trailing check never
    /// interleave with another's.
    /// </summary>
    private readonly object _sync = new();

    /// <summary>
    /// Exposed so that callers such as FrontPanelReturn switch the same gate that this transport
    /// checks before each write.
    /// </summary>
    public ArmGate Gate => _gate;

    /// <summary>
    /// Only this class sets it, and only ever to true, so a faulted transport stays unusable for
    /// its lifetime.
    /// </summary>
    public bool IsFaulted { get; private set; }
    public string? FaultReason { get; private set; }

    public LiveCatTransport(IByteStream stream, FrameLog log, TimeSpan readTimeout, TimeSpan postGap, IClock clock, ArmGate? gate = null)
    {
        // The read deadline must at least cover the longest allowed gap between bytes; otherwise a
        // slow but healthy reply could be judged a short read.
        if (readTimeout < TimeSpan.FromMilliseconds(CatLineSettings.MaxInterByteGapMs))
        {
            throw new ArgumentOutOfRangeException(nameof(readTimeout));
        }

        if (postGap < TimeSpan.FromMilliseconds(CatLineSettings.MinimumPostCommandGapMs))
        {
            throw new ArgumentOutOfRangeException(nameof(postGap), "Pause zwischen Befehlen unter 50 ms wird nicht angeboten.");
        }

        _stream = stream;
        _log = log;
        _readTimeout = readTimeout;
        _postGap = postGap;
        _clock = clock;
        _gate = gate ?? new ArmGate();
    }

    /// <summary>
    /// Returns exactly expectedResponseLength bytes, or an empty array when it is zero. A refused
    /// opcode throws LiveCommandRejectedException and leaves the link usable; every other failure
    /// faults the link and throws CatLinkException.
    /// </summary>
    public byte[] Transact(CatFrame frame, int expectedResponseLength, FrameSource source = FrameSource.Lesen)
    {
        if (expectedResponseLength is < 0 or > 5)
        {
            throw new ArgumentOutOfRangeException(nameof(expectedResponseLength));
        }

        var lockTaken = false;
        try
        {
            // Monitor.Enter with lockTaken lets the finally block release the lock only if it was
            // actually acquired.
            Monitor.Enter(_sync, ref lockTaken);

            if (IsFaulted)
            {
                throw new CatLinkException($"Verbindung ist verworfen: {FaultReason}");
            }

            // Die Boundary fragt kein Gerät; sie ist die letzte Linie vor dem Draht.
            if (frame.Opcode == CatOpcode.PttOn || (!CatOpcode.IsAllowedOnLivePort(frame.Opcode) && !_gate.Allows(frame.Opcode)))
            {
                // A frame passes if its opcode is on the live-port list or the gate allows it now,
                // and PttOn is refused either way. The refusal is logged as NotSent but does not
                // fault the link, because nothing reached the wire.
                _log.Append(source, FrameDirection.NotSent, frame.ToArray(), $"Abgewiesen, nicht gesendet: {CatOpcode.Name(frame.Opcode)}");
                throw new LiveCommandRejectedException( $"{CatOpcode.Name(frame.Opcode)} ist in diesem Zustand nicht freigegeben. PTT EIN wird nicht gesendet.");
            }

            // Veraltete Bytes im Puffer sind kein Unglück, das man still löst: der nächste
            // Befehl könnte die eigene Antwort lesen, als wäre es ein Echo.
            if (!_stream.IsOpen)
            {
                return FaultAndThrow("Schnittstelle ist zu oder verloren.");
            }

            if (_stream.BytesAvailable > 0)
            {
                return FaultAndThrow("Veraltete Bytes im Eingang. Kein weiterer Befehl, nichts verworfen und neu gelesen.");
            }

            var bytes = frame.ToArray();

            // Ein Schreibfehler darf danach NICHT erneut gesendet werden.
            try
            {
                _stream.Write(bytes);
            }
            catch (Exception ex) when (ex is IOException or InvalidOperationException or TimeoutException)
            {
                return FaultAndThrow($"Schreiben fehlgeschlagen, Schnittstelle verloren: {ex.Message}");
            }

            // Logged only after Write returns, so every Tx entry is a frame that was handed to the
            // stream.
            _log.Append(source, FrameDirection.Tx, bytes, CatOpcode.Name(frame.Opcode));

            if (expectedResponseLength == 0)
            {
                // Waiting the post-command gap before the check gives an unexpected reply time to
                // arrive and be caught.
                _clock.Consume(_postGap);
                // Bytes nach einem Befehl ohne Antwort sind ein unbekannter Zustand.
                if (_stream.BytesAvailable > 0)
                {
                    return FaultAndThrow("Unerwartete Bytes nach einem Befehl ohne Antwort.");
                }

                return [];
            }

            var result = new byte[expectedResponseLength];
            var offset = 0;
            // One deadline covers the whole reply, not each read. With a 200 ms timeout and a
            // first chunk after 150 ms, the next Read gets only the remaining 50 ms.
            var deadline = _clock.UtcNow + _readTimeout;

            while (offset < expectedResponseLength)
            {
                var remaining = deadline - _clock.UtcNow;

                if (remaining <= TimeSpan.Zero)
                {
                    return FaultAndThrow(offset == 0
                        ? "Zeitüberschreitung, keine Antwort. Status unbekannt."
                        : $"Kurzlesen: {offset} von {expectedResponseLength} Byte. Status unbekannt.");
                }

                int n;
                try
                {
                    // Read receives the remaining time and the same clock, so its waiting is
                    // measured against the deadline's time source.
                    n = _stream.Read(result.AsSpan(offset), remaining, _clock);
                }
                catch (Exception ex) when (ex is IOException or InvalidOperationException or TimeoutException)
                {
                    return FaultAndThrow($"Lesen fehlgeschlagen, Schnittstelle verloren: {ex.Message}");
                }

                // Vertrauensgrenze: ein defekter IByteStream kann eine negative oder zu große
                // Länge melden. Das wird hier hart geprüft, nicht per Debug-Assert, den ein
                // Release-Build entfernt.
                if (n < 0 || n > expectedResponseLength - offset)
                {
                    return FaultAndThrow("Leselänge ist unbrauchbar. Status unbekannt.");
                }

                // A read of zero bytes counts like an expired deadline. With 2 of 5 bytes
                // received, the message reports a short read of 2 of 5.
                if (n == 0)
                {
                    return FaultAndThrow(offset == 0
                        ? "Zeitüberschreitung, keine Antwort. Status unbekannt."
                        : $"Kurzlesen: {offset} von {expectedResponseLength} Byte. Status unbekannt.");
                }

                offset += n;
            }

            _log.Append(source, FrameDirection.Rx, result, $"Antwort auf {CatOpcode.Name(frame.Opcode)}");

            // The gap is also waited after a reply, both to space out commands and to let trailing
            // bytes show up for the check below.
            _clock.Consume(_postGap);

            if (_stream.BytesAvailable > 0)
            {
                return FaultAndThrow("Nachlaufende Bytes nach der erwarteten Antwort. Nächster Befehl wird nicht gesendet.");
            }

            return result;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(_sync);
            }
        }
    }

    /// <summary>
    /// Only the first reason is kept. Later calls, including calls after FaultAndThrow, change
    /// neither the reason nor the log.
    /// </summary>
    public void DeclareFault(string reason)
    {
        lock (_sync)
        {
            if (!IsFaulted)
            {
                IsFaulted = true;
                FaultReason = reason;
                _log.Note(FrameSource.Lesen, $"Verbindung verworfen: {reason}");
            }
        }
    }

    /// <summary>
    /// Runs only inside Transact while the lock is held. Its byte[] return type only lets callers
    /// write return FaultAndThrow(...); it always throws.
    /// </summary>
    private byte[] FaultAndThrow(string reason)
    {
        IsFaulted = true;
        FaultReason = reason;
        _log.Note(FrameSource.Lesen, $"Verbindung verworfen: {reason}");
        throw new CatLinkException(reason);
    }
}

/// <summary>
/// Transact treats Read's result as the number of bytes placed at the start of buffer, and 0 as
/// nothing arriving within wait. It faults the link on a negative count or a count larger than the
/// space left.
/// </summary>
public interface IByteStream
{
    string Name { get; }

    bool IsOpen { get; }

    int BytesAvailable { get; }

    void Write(ReadOnlySpan<byte> data);

    int Read(Span<byte> buffer, TimeSpan wait, IClock clock);
}

/// <summary>
/// Transact reads UtcNow to set and check its deadline and calls Consume for the pause between
/// commands.
/// </summary>
public interface IClock
{
    DateTime UtcNow { get; }

    void Consume(TimeSpan wait);
}
