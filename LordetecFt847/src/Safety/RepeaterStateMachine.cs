using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Settings;
using Lordetec.Ft847.Simulation;

namespace Lordetec.Ft847.Safety;

// Watch -> Hang -> Dwell -> step -> Watch-again. The documented repeater logic:
// listen until Busy drops, HOLD the receive side for a settling time, dwell on
// that side for a minimum time, then step and listen again.
//
// The hold exists specifically for a full repeater that keeps ID/tail traffic:
// without it those packets can retrigger a step and the controller patterns
// between two frequencies.
public sealed class RepeaterStateMachine
{
    private readonly ICrossbandEndpoint _radio;
    private readonly ExperimentalPlanExecutor _executor;
    private readonly FrameLog _log;
    private readonly IClock _clock;
    private readonly BandProfile _profile;

    private TimeSpan _debounce, _hang, _dwell, _stuckBusy, _supervisory;
    // Settling time handed to the radio after a frequency change.
    private TimeSpan _settle;
    /// <summary>
    /// _closedSince is null while busy and _busySince is null while idle. Each restarts on the
    /// first poll of its state.
    /// </summary>
    private DateTime _directionSince;
    private DateTime _lastBusyOrTx;
    private DateTime _armedAt;
    private DateTime? _closedSince;
    private DateTime? _busySince;
    private RadioFrequency _a, _b;
    private bool _established;
    /// <summary>
    /// Tick copies this before polling. A mismatch afterwards means a Stop, Disarm or new Start ran
    /// in between.
    /// </summary>
    private int _runEpoch;
    /// <summary>
    /// Volatile because Stop and EndLocal write these before taking _gate, and Execute reads the
    /// stop flag through its delegate.
    /// </summary>
    private volatile bool _stopRequested;
    private volatile bool _deferRadioShutdown;

    // Set by Stop and EndLocal before they take the lock, so a waiter on the
    // radio lock can give up early. Internal: only the app in the same
    // assembly uses it.
    internal System.Threading.ManualResetEventSlim? AboutToWaitForLock { get; set; }
    /// <summary>
    /// Serialises Start, ApplyLive, Stop, EndLocal and Tick, so the radio sees one command sequence
    /// at a time.
    /// </summary>
    private readonly object _gate = new();

    public RepeaterStateMachine(
        ICrossbandEndpoint radio, ExperimentalPlanExecutor executor, FrameLog log, IClock clock, BandProfile profile)
    {
        _radio = radio;
        _executor = executor;
        _log = log;
        _clock = clock;
        _profile = profile;
    }

    public UiLanguage DisplayLanguage { get; set; }
    public bool Armed { get; private set; }
    public bool FrequenciesCommanded { get; private set; }
    public string Phase { get; private set; } = "Abgerüstet";
    // Raw RX (E7) and TX (F7) status bytes from the last poll.
    public byte? LastE7 { get; private set; }
    public byte? LastF7 { get; private set; }
    public DateTime LastStatusUtc { get; private set; }

    public string? Fault { get; private set; }
    public string? BlindSpot { get; private set; }
    public string RecentEvents { get; private set; } = "";
    public int Epoch { get; private set; }
    public ListenDirection Direction { get; private set; }
    public string CommandedPairText => FrequenciesCommanded ? PairText(Direction) : "";
    private readonly Queue<string> _events = new();

    public void Start(
        RadioFrequency a, RadioFrequency b,
        TimeSpan debounce, TimeSpan hang, TimeSpan dwell,
        TimeSpan? settle = null, TimeSpan? stuckBusy = null, TimeSpan? supervisory = null)
    {
        // Checked before the lock, so a rejected pair never touches the radio or a running
        // session.
        ValidationResult check = FrequencyValidator.Validate(a, b, _profile);
        if (!check.Accepted) throw new InvalidOperationException(check.Message);
        // supervisory = 0 means "run until stopped or the link dies".

        // Debounce and dwell have fixed lower bounds.
        if (debounce < TimeSpan.FromMilliseconds(100) || dwell < TimeSpan.FromMilliseconds(500))
            throw new ArgumentOutOfRangeException(nameof(dwell), "Entprellung und Verweilzeit liegen unter der Untergrenze.");

        lock (_gate)
        {
            if (Armed) throw new InvalidOperationException("Der Umsetzer läuft schon.");

            _radio.Profile = _profile;
            // A null settle means no settling wait.
            _radio.ConfigureTiming(_clock, settle ?? TimeSpan.Zero);
            _radio.LoadInitial(a, b);
            _radio.OnSessionArmed();
            _a = a;
            _b = b;
            _debounce = debounce;
            _hang = hang;
            _dwell = dwell;
            // Defaults: busy may last 60 s before a fault. A supervisory limit of zero means no
            // time limit.
            _stuckBusy = stuckBusy ?? TimeSpan.FromSeconds(60);
            _supervisory = supervisory ?? TimeSpan.Zero;
            _settle = settle ?? TimeSpan.Zero;
            // With _established false, the first step always goes to ReceiveOnB, even though
            // Direction starts as ReceiveOnA.
            _established = false;
            FrequenciesCommanded = false;
            Direction = ListenDirection.ReceiveOnA;
            DateTime now = _clock.UtcNow;
            // Hang and dwell count from arming, and debounce from the first idle poll. With 200
            // ms, 2 s and 5 s and a quiet channel, the first step comes about 5 s after Start.
            _directionSince = now;
            _lastBusyOrTx = now;
            _armedAt = now;
            _closedSince = null;
            _busySince = null;
            Fault = null;
            BlindSpot = null;
            _stopRequested = false;
            _deferRadioShutdown = false;
            Armed = true;
            // Bumping the epoch makes a tick left over from an earlier run see a mismatch and drop
            // its work.
            Epoch++;
            _runEpoch = Epoch;
            Phase = "Geschärft. Wartet auf Entprellung, Nachlauf und Verweilzeit. Die andere Frequenz ist taub.";
        }
    }

    // Live-tune the running repeater's time constants. Takes effect on the next
    // tick; no frequency is changed. Ignored when not armed.
    public void ApplyLive(
        RadioFrequency a, RadioFrequency b,
        TimeSpan debounce, TimeSpan hang, TimeSpan dwell, TimeSpan settle,
        TimeSpan stuckBusy, TimeSpan supervisory)
    {
        lock (_gate)
        {
            if (!Armed) return;
            ValidationResult check = FrequencyValidator.Validate(a, b, _profile);
            // A rejected pair also discards the new timings. Everything stays as before.
            if (!check.Accepted) return;
            // A new pair has not been sent yet, so no pair counts as commanded until the next change.
            if (a != _a || b != _b) FrequenciesCommanded = false;
            _a = a; _b = b;
            _debounce = debounce;
            _hang = hang;
            _dwell = dwell;
            _settle = settle;
            _stuckBusy = stuckBusy;
            _supervisory = supervisory;
            _radio.ConfigureTiming(_clock, _settle);
        }
    }

    // Stop sends a best-effort radio shutdown. A crash does NOT.
    public void Stop()
    {
        // Set before waiting for the lock, so a running tick or swap sees the stop and bails out.
        _stopRequested = true;
        AboutToWaitForLock?.Set();

        lock (_gate)
        {
            if (!Armed)
            {
                _log.Note(FrameSource.Hinweis, "Stopp. Bereits abgerüstet.");
                return;
            }

            Disarm("Stopp", shutdown: true, fault: false);
            Phase = "Gestoppt. PTT AUS ist ein Versuch. SAT bleibt an. Ein Absturz entlastet den Sender nicht.";
        }
    }

    // Ends the repeater without its own shutdown traffic; the disconnect that
    // follows sends PTT OFF, SAT OFF and CAT OFF.
    public void EndLocal()
    {
        // Set before _stopRequested, so a tick that sees the stop also sees that the shutdown is
        // deferred.
        _deferRadioShutdown = true;
        _stopRequested = true;
        AboutToWaitForLock?.Set();
        lock (_gate)
        {
            if (!Armed) return;
            Disarm("Trennen", shutdown: false, fault: false);
            Phase = "Umsetzer aus. Trennen schickt PTT AUS, SAT AUS und CAT AUS.";
        }
    }

    public void Tick()
    {
        lock (_gate)
        {
            if (!Armed) return;
            // Handles a stop that was flagged while another caller held the lock.
            if (_stopRequested) { Disarm("Gestoppt", shutdown: !_deferRadioShutdown, fault: false); return; }

            DateTime now = _clock.UtcNow;
            // Measured from arming, not from the last swap. Expiry disarms as a fault with
            // shutdown.
            if (_supervisory > TimeSpan.Zero && now - _armedAt >= _supervisory)
            {
                Disarm("Abschalten nach ist um. Das ist keine Geräte-TOT.", shutdown: true);
                return;
            }

            int tickGeneration = _runEpoch;
            LinkObservation status;
            try
            {
                status = _radio.PollStatus();
                RememberStatus(status);
            }
            catch (CatLinkException ex)
            {
                Disarm(ex.Message, shutdown: true);
                return;
            }

            // The poll above blocked while its bytes serialised, so a Stop or
            // Dispose - and possibly a whole second Start - can slip in before
            // this tick resumes. If either happened, everything below is stale:
            // it must neither change the phase nor send another stop byte.
            if (!Armed || tickGeneration != _runEpoch || _stopRequested)
            {
                if (Armed) Disarm("Gestoppt", shutdown: !_deferRadioShutdown, fault: false);
                return;
            }

            // The single blind spot: F7 reports no PTT bit over the packet
            // socket. Held state might be transmitting. It clears once the endpoint no longer reports it.
            BlindSpot = _radio.HiddenTransmit
                ? "F7 sieht die Paketbuchsen-PTT nicht. Eine Umschaltung in diesem Zustand wäre blind." : null;

            if (!status.IsKnown)
            {
                Disarm("Status unbekannt.", shutdown: true);
                return;
            }

            now = _clock.UtcNow;
            // Busy or transmitting restarts debounce and hang. For example, with a 60 s limit and
            // busy from 10:00:00, the first poll at or after 10:01:00 disarms.
            if (status.Busy == TriState.Yes || status.Transmitting == TriState.Yes)
            {
                _closedSince = null;
                _busySince ??= now;
                _lastBusyOrTx = now;

                if (now - _busySince.Value >= _stuckBusy)
                {
                    Disarm("Belegt oder Senden hängt länger als die gesetzte Grenze. Wechsel gestoppt.", shutdown: true);
                    return;
                }

                Phase = status.Transmitting == TriState.Yes
                    ? $"Hält: Senden laut F7. {HeldPair()}Keine Frequenzbytes."
                    : $"Hält: belegt. {HeldPair()}Keine Frequenzbytes.";
                Note(Phase);
                return;
            }

            // Idle must pass three gates in order: debounce since the first idle poll, hang since
            // the last busy poll, and dwell since the last change.
            _busySince = null;
            _closedSince ??= now;
            if (now - _closedSince.Value < _debounce)
            {
                Phase = "Entprellung, Rauschsperre noch nicht lange genug zu.";
                return;
            }
            if (now - _lastBusyOrTx < _hang)
            {
                Phase = "Nachlauf. Die letzte Belegung ist noch nicht lange genug her.";
                return;
            }
            if (now - _directionSince < _dwell)
            {
                Phase = "Verweilzeit. Die andere Frequenz wird in dieser Zeit nicht gehört.";
                return;
            }

            ListenDirection next = !_established
                ? ListenDirection.ReceiveOnB
                : Direction == ListenDirection.ReceiveOnB ? ListenDirection.ReceiveOnA : ListenDirection.ReceiveOnB;

            SwapExecutionResult result;
            try
            {
                // The delegate lets the executor notice a stop between its two frequency commands.
                result = _executor.Execute(_radio, next, _a, _b, status,
                    () => _stopRequested || !Armed);
            }
            catch (CatLinkException catLink)
            {
                Disarm(catLink.Message, shutdown: true);
                return;
            }

            ApplyResultStatus(result);

            // Held means nothing was sent. Treating it as fresh busy restarts debounce and hang
            // and keeps the direction.
            if (result.Held)
            {
                _closedSince = null;
                _busySince ??= _clock.UtcNow;
                _lastBusyOrTx = _clock.UtcNow;
                Phase = $"Hält: {result.Reason} {HeldPair()}";
                Note(Phase);
                return;
            }

            // A Stop that raced in during Execute ends the run here.
            if (_stopRequested || tickGeneration != _runEpoch)
            {
                // A completed change still ends the run here. The direction it set is not
                // recorded.
                if (Armed) Disarm(result.Completed ? "Stopp nach einem Wechsel. Nicht fortsetzen." : result.Reason, shutdown: !_deferRadioShutdown, fault: false);
                return;
            }

            // Any other incomplete result is a fault and disarms with shutdown.
            if (!result.Completed)
            {
                Disarm(result.Reason, shutdown: true);
                return;
            }

            Direction = next;
            _established = true;
            FrequenciesCommanded = true;
            // Dwell restarts with every completed change.
            _directionSince = _clock.UtcNow;
            // Landing busy is handled like a fresh busy poll, so the next step again waits for
            // debounce and hang.
            if (result.LandedBusy)
            {
                _closedSince = null;
                _busySince ??= _clock.UtcNow;
                _lastBusyOrTx = _clock.UtcNow;
                Phase = $"Hält: belegt nach dem Wechsel. {PairText(Direction)} Keine weiteren Frequenzbytes.";
            }
            else
            {
                Phase = $"Hört. {PairText(Direction)} Die andere Frequenz ist taub, bis Belegt kommt oder die Verweilzeit um ist.";
            }
            Note(Phase);
            // Appended after Note, so the event list holds the phase without the blind-spot text.
            if (!string.IsNullOrEmpty(BlindSpot)) Phase += " " + BlindSpot;
        }
    }

    private void RememberStatus(LinkObservation status)
    {
        LastE7 = status.RxRaw;
        LastF7 = status.TxRaw;
        LastStatusUtc = _clock.UtcNow;
    }

    private void ApplyResultStatus(SwapExecutionResult result)
    {
        if (result.LastStatus is { } last) RememberStatus(last);
    }

    private void Note(string line)
    {
        // A line identical to the latest event is skipped, so repeated holds log once. Only the
        // last 8 events are kept.
        if (RecentEvents.EndsWith(line, StringComparison.Ordinal)) return;
        string stamp = _clock.UtcNow.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
        _events.Enqueue($"{stamp} {line}");
        while (_events.Count > 8) _events.Dequeue();
        RecentEvents = string.Join(Environment.NewLine, _events);
    }

    private string PairText(ListenDirection direction)
    {
        RadioFrequency rx = direction == ListenDirection.ReceiveOnA ? _a : _b;
        RadioFrequency tx = direction == ListenDirection.ReceiveOnA ? _b : _a;
        return string.Format(CultureInfo.InvariantCulture,
            UiPhrases.Get(DisplayLanguage, "pairText"), rx.FormatMhz(), tx.FormatMhz());
    }
    private string HeldPair()
    {
        if (!FrequenciesCommanded)
            return "Frequenzen noch nicht vom Programm gesetzt. ";
        return $"{PairText(Direction)} ";
    }

    private void Disarm(string reason, bool shutdown, bool fault = true)
    {
        // Idempotent: only the first call per run logs, bumps the epoch or sends a shutdown.
        if (!Armed) return;
        Armed = false;
        FrequenciesCommanded = false;
        _stopRequested = true;
        Fault = fault ? reason : null;
        Phase = "Verworfen: " + reason;
        Epoch++;
        _runEpoch = Epoch;
        _log.Note(FrameSource.Hinweis, "Abgerüstet, wird nicht fortgesetzt: " + reason);

        if (shutdown)
        {
            try
            {
                _radio.BestEffortShutdown();
            }
            catch (Exception ex) when (ex is CatLinkException or LiveCommandRejectedException or IOException)
            {
                _log.Note(FrameSource.Hinweis, "Abschaltung nicht bestätigt: " + ex.Message);
            }
        }
    }
}
