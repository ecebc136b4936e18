/*
 * Maps crossband repeater actions onto LiveCatTransport. Every command and status read goes
 * through Transact under FrameSource.Scharf, so the shared ArmGate decides what may be sent.
 * ApplyCommand sends a frame first and only then copies its effect into Rx, Tx, the modes and the
 * satellite flags; PollStatus and ReadFrequency refresh squelch and modes from the radio's
 * replies. OnSessionArmed opens the gate for repeater work. BestEffortShutdown and
 * FrontPanelReturn switch the gate to a narrow allowlist, send their fixed frames, and close the
 * gate in a finally block. If the link is already faulted, both only log.
 */
using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.IO;

/// <summary>
/// Vom Plan an die echte Leitung. Keine eigene Wiedereinstiegsstrategie: jeder Befehl
/// geht über den Transport und dessen Gate.
/// </summary>
public sealed class LiveCrossbandEndpoint : ICrossbandEndpoint
{
    private readonly LiveCatTransport _transport;
    private readonly ArmGate _gate;
    private readonly FrameLog _log;
    /// <summary>
    /// Real time by default. ConfigureTiming can swap in another clock, which Settle then uses.
    /// </summary>
    private IClock _clock = new SystemClock();
    /// <summary>
    /// Zero until ConfigureTiming sets it, so by default Settle does not wait.
    /// </summary>
    private TimeSpan _settle;

    /// <summary>
    /// Sends nothing. Rx and Tx hold the validator defaults until LoadInitial or a frequency
    /// command replaces them.
    /// </summary>
    public LiveCrossbandEndpoint(LiveCatTransport transport, ArmGate gate, FrameLog log)
    {
        _transport = transport;
        _gate = gate;
        _log = log;
        Profile = BandProfile.Europa;
        Rx = new RadioFrequency(FrequencyValidator.DefaultAHz);
        Tx = new RadioFrequency(FrequencyValidator.DefaultBHz);
    }

    public BandProfile Profile { get; set; }
    public RadioFrequency Rx { get; private set; }
    public RadioFrequency Tx { get; private set; }
    public bool SatelliteOn { get; private set; }
    /// <summary>
    /// Set by OnSessionArmed and cleared only after SatelliteOff is sent. The radio is never asked
    /// for it.
    /// </summary>
    public bool Menu41Assumed { get; private set; }
    public bool FmPrepared { get; set; }

    /// <summary>Basisband: es gibt keinen ausgeblendeten Sendeweg.</summary>
    public bool HiddenTransmit => false;

    /// <summary>
    /// Gefährlich ist nur ein Zustand mit SAT an, angenommener Einstellung 41 und offenem
    /// Squelch. Liegen Rx und Tx in zwei bekannten, verschiedenen Bändern, zählt nur die
    /// gleiche Frequenz; sonst gilt der Zustand als gefährlich.
    /// </summary>
    public bool DangerousIntermediate
    {
        get
        {
            // Squelch state comes from the most recent PollStatus. Before the first poll it is
            // false, so nothing counts as dangerous.
            if (!SatelliteOn || !Menu41Assumed || !_squelchOpen)
            {
                return false;
            }

            var rx = Profile.Classify(Rx);
            var tx = Profile.Classify(Tx);
            // Worked cases: Rx and Tx in two different known bands with different Hertz give
            // false. Both in the same band give true, whatever their Hertz.
            if (rx != BandId.None && tx != BandId.None && rx != tx)
            {
                return Rx.Hertz == Tx.Hertz;
            }

            return true;
        }
    }

    public void ConfigureTiming(IClock clock, TimeSpan settle)
    {
        _clock = clock;
        // Negative settle times are clamped to zero.
        _settle = settle < TimeSpan.Zero ? TimeSpan.Zero : settle;
    }

    public LinkObservation PollStatus()
    {
        // RX status is read first. If that read throws, the TX read is never sent and the
        // remembered squelch keeps its old value.
        var rxBytes = _transport.Transact(CatFrame.Fixed(CatOpcode.ReadRxStatus), 1, FrameSource.Scharf);
        var txBytes = _transport.Transact(CatFrame.Fixed(CatOpcode.ReadTxStatus), 1, FrameSource.Scharf);
        var rx = RxStatus.Decode(rxBytes[0]);
        var tx = TxStatus.Decode(txBytes[0]);
        // Kept for DangerousIntermediate, which uses no other live reading.
        _squelchOpen = rx.SquelchOpen;
        return LinkObservation.From(rx, tx);
    }

    private bool _squelchOpen;

    /// <summary>
    /// Only remembers the pair and clears the SAT and FM flags; no frame goes to the radio.
    /// </summary>
    public void LoadInitial(RadioFrequency rx, RadioFrequency tx)
    {
        Rx = rx;
        Tx = tx;
        SatelliteOn = false;
        FmPrepared = false;
        _log.Note(FrameSource.Scharf, "Startpaar gemerkt. Noch kein Frequenzbyte.");
    }

    /// <summary>Die Sitzung hat verankert, was auf der Linie liegt.</summary>
    public void OnSessionArmed()
    {
        Menu41Assumed = true;
        // Menu41Assumed is set before the gate opens, so DangerousIntermediate can apply as soon
        // as SAT is switched on.
        _gate.Arm();
        _log.Note(FrameSource.Scharf, "Umsetzer geschärft. Frequenzbytes erst im Wechsel.");
    }

    public void ApplyCommand(CatFrame frame)
    {
        // Local state changes only if Transact returns. A refused or failed command throws first
        // and leaves Rx, Tx and the flags untouched.
        _transport.Transact(frame, 0, FrameSource.Scharf);

        switch (frame.Opcode)
        {
            case CatOpcode.SetSatRxFrequency:
                // A frame whose frequency does not decode has still been sent, but Rx keeps its
                // previous value.
                if (FrequencyBcd.TryDecode(frame.ToArray(), out var rxHz))
                {
                    Rx = new RadioFrequency(rxHz);
                }
                break;
            case CatOpcode.SetSatRxMode:
                // Only the FM data byte updates the remembered mode. Any other mode byte leaves it
                // unchanged.
                if (frame.B0 == CatOpcode.FmData)
                {
                    _rxMode = RadioMode.Fm;
                }
                break;
            case CatOpcode.SetSatTxFrequency:
                if (FrequencyBcd.TryDecode(frame.ToArray(), out var txHz))
                {
                    Tx = new RadioFrequency(txHz);
                }
                break;
            case CatOpcode.SetSatTxMode:
                if (frame.B0 == CatOpcode.FmData)
                {
                    _txMode = RadioMode.Fm;
                }
                break;
            case CatOpcode.SatelliteOn:
                SatelliteOn = true;
                break;
            case CatOpcode.SatelliteOff:
                SatelliteOn = false;
                // SAT off also drops the assumed setting, so DangerousIntermediate stays false
                // until the next OnSessionArmed.
                Menu41Assumed = false;
                break;
        }
    }

    private RadioMode _rxMode = RadioMode.Unknown;
    private RadioMode _txMode = RadioMode.Unknown;

    public FrequencyReading ReadFrequency(byte opcode)
    {
        // The five-byte reply is decoded as a BCD frequency, with the mode taken from byte 4.
        var response = _transport.Transact(CatFrame.Fixed(opcode), 5, FrameSource.Scharf);
        if (!FrequencyBcd.TryDecode(response, out var hertz))
        {
            // A bad BCD reply faults the whole link, not just this read, so no further command is
            // sent on it.
            _transport.DeclareFault("Frequenzantwort ist keine gültige BCD-Zahl.");
            throw new CatLinkException(_transport.FaultReason ?? "BCD ungültig");
        }

        var modeKnown = RadioModes.TryDecode(response[4], out var decoded);
        var mode = modeKnown ? decoded : RadioMode.Unknown;
        // Every opcode other than the TX read updates the RX mode.
        if (opcode == CatOpcode.ReadSatTxFreqMode)
        {
            _txMode = mode;
        }
        else
        {
            _rxMode = mode;
        }

        // The raw mode byte is returned even when it is undecodable, with ModeKnown false.
        return new FrequencyReading(hertz, response[4], mode, modeKnown);
    }

    public void Settle()
    {
        if (_settle > TimeSpan.Zero)
        {
            _clock.Consume(_settle);
        }
    }

    /// <summary>
    /// Nur PTT AUS. Kein SAT AUS.
    /// </summary>
    public void BestEffortShutdown()
    {
        // Beyond the live-port list, the shutdown state allows only PttOff, so every other gated
        // command is refused from here on.
        _gate.BeginShutdown();
        try
        {
            if (_transport.IsFaulted)
            {
                _log.Note(FrameSource.Scharf, $"Abschaltung nicht gesendet. Leitung schon verworfen: {_transport.FaultReason}");
                return;
            }

            // ApplyCommand has no case for PttOff, so sending it changes no local state.
            ApplyCommand(CatFrame.Fixed(CatOpcode.PttOff));
            _log.Note(FrameSource.Scharf, "Versuch PTT AUS 00 00 00 00 88. SAT bleibt an. Kein PTT EIN. Kein Absturzschutz.");
        }
        catch (CatLinkException ex)
        {
            // Only CatLinkException is caught here. A LiveCommandRejectedException would still
            // leave the method, but the gate is closed in finally either way.
            _log.Note(FrameSource.Scharf, $"Abschaltung unvollständig: {ex.Message}");
        }
        finally
        {
            // Closing in finally leaves the gate shut after shutdown, whether the frame was sent,
            // skipped or failed.
            _gate.Close();
        }
    }
}

/// <summary>
/// Rückkehr in den Normalzustand: PTT AUS, SAT AUS, CAT AUS.
/// </summary>
public static class FrontPanelReturn
{
    /// <summary>
    /// The return state adds only PttOff and SatelliteOff to the gate's allowlist. CatOff therefore
    /// goes out only if CatOpcode.IsAllowedOnLivePort accepts it; otherwise the rejection is caught
    /// and logged below.
    /// </summary>
    public static void Send(LiveCatTransport transport, FrameLog log)
    {
        transport.Gate.BeginNormalReturn();
        try
        {
            if (transport.IsFaulted)
            {
                log.Note(FrameSource.Scharf, $"Normalzustand nicht gesendet. Leitung schon verworfen: {transport.FaultReason}");
                return;
            }

            // Die Reihenfolge hat Bedeutung: PTT AUS, dann SAT AUS, dann CAT AUS.
            // Ein PTT-AUS-Fehler lässt die beiden anderen Kommandos aus.
            transport.Transact(CatFrame.Fixed(CatOpcode.PttOff), 0, FrameSource.Scharf);
            // A failure here likewise skips CAT AUS.
            transport.Transact(CatFrame.Fixed(CatOpcode.SatelliteOff), 0, FrameSource.Scharf);
            transport.Transact(CatFrame.Fixed(CatOpcode.CatOff), 0, FrameSource.Scharf);
            log.Note(FrameSource.Scharf, "PTT AUS 00 00 00 00 88, SAT AUS 8E, CAT AUS 80. X-RPT geht mit SAT AUS aus. Kein PTT EIN.");
        }
        catch (Exception ex) when (ex is CatLinkException or LiveCommandRejectedException)
        {
            log.Note(FrameSource.Scharf, $"Rückkehr unvollständig: {ex.Message}");
        }
        finally
        {
            // The gate is closed whether the sequence completed, was skipped because of a fault,
            // or stopped partway.
            transport.Gate.Close();
        }
    }
}
