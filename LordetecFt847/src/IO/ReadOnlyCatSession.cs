/*
 * Wraps a live CAT transport so that, after an operator-confirmed CAT-on frame, only status and
 * frequency read requests are sent, each tagged with the Lesen source. CatOnSent is the shared
 * state: EnableCat sets it, DisableCat clears it, and every read checks it first, so EnableCat
 * must succeed before any read. Fault state and reason come straight from the transport.
 */
namespace Lordetec.Ft847.IO;

public sealed class ReadOnlyCatSession
{
    private readonly LiveCatTransport _transport;
    private readonly FrameLog _log;

    public ReadOnlyCatSession(LiveCatTransport transport, FrameLog log)
    {
        _transport = transport;
        _log = log;
    }

    public bool CatOnSent { get; private set; }

    public bool IsFaulted => _transport.IsFaulted;

    public string? FaultReason => _transport.FaultReason;

    public void EnableCat(bool operatorConfirmed)
    {
        if (!operatorConfirmed)
        {
            throw new InvalidOperationException(
                "CAT EIN braucht die ausdrückliche Bestätigung. Opcode 00 schaltet die CAT-Steuerung ein und ist die einzige Schreibausnahme vor dem Lesen.");
        }

        // Expects no reply bytes, and CatOnSent is set only after Transact returns, so a throwing
        // transport leaves reads locked.
        _transport.Transact(Protocol.CatFrame.Fixed(Protocol.CatOpcode.CatOn), 0, FrameSource.Lesen);
        CatOnSent = true;
    }

    public void DisableCat(bool operatorConfirmed)
    {
        if (!operatorConfirmed)
        {
            throw new InvalidOperationException("CAT AUS braucht eine eigene Bestätigung und ist nicht Teil von Stopp oder Trennen.");
        }

        // CatOnSent is cleared only if Transact returns, so a failed CAT-off leaves reads enabled.
        _transport.Transact(Protocol.CatFrame.Fixed(Protocol.CatOpcode.CatOff), 0, FrameSource.Lesen);
        CatOnSent = false;
    }

    /// <summary>
    /// Reads a single status byte and decodes it.
    /// </summary>
    public Protocol.RxStatus ReadRxStatus() => Protocol.RxStatus.Decode(ReadExact(Protocol.CatOpcode.ReadRxStatus, 1)[0]);

    public Protocol.TxStatus ReadTxStatus() => Protocol.TxStatus.Decode(ReadExact(Protocol.CatOpcode.ReadTxStatus, 1)[0]);

    public Protocol.LinkObservation ReadRxAndTx()
    {
        var rx = ReadRxStatus();
        // Two separate transactions, receive status first, then transmit status.
        var tx = ReadTxStatus();
        return Protocol.LinkObservation.From(rx, tx);
    }

    public FrequencyReading ReadMainFrequency() => ReadFrequency(Protocol.CatOpcode.ReadMainFreqMode);

    public FrequencyReading ReadSatRxFrequency() => ReadFrequency(Protocol.CatOpcode.ReadSatRxFreqMode);

    public FrequencyReading ReadSatTxFrequency() => ReadFrequency(Protocol.CatOpcode.ReadSatTxFreqMode);

    /// <summary>
    /// Only writes a log note; nothing goes over the transport.
    /// </summary>
    public void NoteClosedWithoutCommand()
    {
        _log.Note(FrameSource.Lesen, "Trennen ohne CAT-Byte. Kein PTT AUS, kein SAT AUS, kein CAT AUS.");
    }

    private FrequencyReading ReadFrequency(byte opcode)
    {
        // The whole five-byte reply goes to the BCD decoder, and byte 4 is also decoded as the
        // mode.
        var data = ReadExact(opcode, 5);
        if (!Protocol.FrequencyBcd.TryDecode(data, out var hz))
        {
            // The fault is recorded on the transport before throwing, so IsFaulted is already true
            // for the caller.
            _transport.DeclareFault("Frequenzantwort ist keine gültige BCD-Zahl. Status unbekannt.");
            throw new CatLinkException(_transport.FaultReason ?? "BCD ungültig");
        }

        // An unknown mode byte is not a fault: the raw byte is kept, the mode becomes Unknown and
        // the known flag is false.
        var modeKnown = Protocol.RadioModes.TryDecode(data[4], out var parsed);
        return new FrequencyReading(hz, data[4], modeKnown ? parsed : Protocol.RadioMode.Unknown, modeKnown);
    }

    private byte[] ReadExact(byte opcode, int length)
    {
        if (!CatOnSent)
        {
            throw new InvalidOperationException("Zuerst CAT EIN bestätigen und senden. Vorher wird nicht gelesen.");
        }

        return _transport.Transact(Protocol.CatFrame.Fixed(opcode), length, FrameSource.Lesen);
    }
}
