/*
 * Main window of a crossband repeater controller. It lays out the controls, loads and saves
 * operator settings, and drives a serial CAT link to the radio. The run button goes through
 * StartRepeater, which checks the callsign and acknowledgement gates, validates the timings and
 * frequencies, opens the port and sends the connect tuning. It then starts RunLoop on a pool
 * thread, where a RepeaterStateMachine is ticked about every 200 ms. StopRepeater and OnClosing
 * cancel that loop and wait for it before ReleasePort sends the release frame, and the worker
 * reaches the UI only through OnUi.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Reflection;
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Safety;
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.App;

/// <summary>Frame only: no ports, radio frames, threads or file work before <c>Load</c> answers.</summary>
public sealed class MainForm : Form
{
    public const string Title = "FT-847 Crossband-Repeater";
    public const string VersionText = "1.3.2";
    public const string CopyrightNotice = "© LORDETEC 2026";

    /// <summary>
    /// Frame log shared with the session, transport, endpoint and state machine; Note also writes
    /// local entries here.
    /// </summary>
    private readonly FrameLog _log = new();
    private readonly ExperimentalPlanExecutor _executor = new();
    /// <summary>
    /// One clock instance is handed to both the transport built in TryOpen and the state machine
    /// built in RunLoop.
    /// </summary>
    private readonly SystemClock _clock = new();
    /// <summary>
    /// Gate object shared by every LiveCatTransport from TryOpen and by the LiveCrossbandEndpoint
    /// in RunLoop.
    /// </summary>
    private readonly ArmGate _gate = new();
    /// <summary>
    /// Last loaded or saved settings. TryReadChoices clones it as the base, so values with no
    /// control on the form (read timeout, post-command gap, region) come from here.
    /// </summary>
    private OperatorSettings _settings = new();
    /// <summary>
    /// Live link: stream, transport and session are set together in StartRepeater and cleared
    /// together by ReleasePort or AbandonLink.
    /// </summary>
    private SerialByteStream? _stream;
    private LiveCatTransport? _transport;
    private ReadOnlyCatSession? _session;
    /// <summary>
    /// Set by the worker only after Start returns; the UI thread reads Armed from it to decide
    /// start versus stop.
    /// </summary>
    private RepeaterStateMachine? _liveMachine;
    private CancellationTokenSource? _liveLoop;
    private Task? _liveWorker;
    /// <summary>
    /// _connectBusy is held during a SAT pulse and from StartRepeater until the worker's finally
    /// block. _ready turns true only at the end of LoadSettings. _languageQuiet mutes
    /// OnLanguageChosen while LoadSettings positions the combo.
    /// </summary>
    private bool _connectBusy, _ready, _languageQuiet;
    private UiLanguage _ui = UiLanguage.German;
    /// <summary>
    /// _suppressTune blocks PushLiveParameters while combos are refilled. _adjustingChecks marks
    /// checkbox changes made by code. _satLatched records a SAT pulse that succeeded. _tuned
    /// records a completed connect tuning.
    /// </summary>
    private bool _suppressTune, _adjustingChecks, _satLatched, _tuned;
    /// <summary>
    /// Hertz values of the pair ConnectTune sent on the last successful connect.
    /// </summary>
    private long _sentA, _sentB;
    private TableLayoutPanel _root = null!;
    private FlowLayoutPanel _interlockPanel = null!;
    /// <summary>
    /// Written by OnAcknowledgementChanged with the gate result for the two checkboxes.
    /// </summary>
    private volatile bool _operatorReady;
    private MemoryStream? _iconStream;               // Hält das eigene Bildsymbol für den Lauf lebendig.
    private Control[] _gated = [];


    // Connection.
    private readonly ComboBox _ports, _bauds;
    /// <summary>
    /// Editable combos: the operator types a frequency in MHz or picks a remembered one.
    /// </summary>
    private readonly QuietCombo _vhf, _uhf;
    /// <summary>
    /// Dropdown lists whose selected index maps straight into the matching TimeChoices array (see
    /// Amount).
    /// </summary>
    private readonly ComboBox _dwell, _tail, _debounce, _settle, _watch, _busyLimit;
    private readonly CheckBox _sat, _menu41;
    private readonly Label _title, _fm, _languageLabel;
    private readonly ComboBox _languageBox;
    private readonly Label _xrptHint;
    private readonly Button _info, _run, _focusSink;
    private readonly Lamp _link, _faultLamp;
    private readonly DirectionReadout _direction;
    private ToolTip? _tips;

    public MainForm()
    {
        _ports = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 88 };
        _bauds = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 84 };
        _vhf = new QuietCombo { DropDownStyle = ComboBoxStyle.DropDown, Width = 108 };
        _uhf = new QuietCombo { DropDownStyle = ComboBoxStyle.DropDown, Width = 108 };
        _dwell = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 96 };
        _tail = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 96 };
        _debounce = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 96 };
        _settle = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 96 };
        _watch = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 96 };
        _busyLimit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 96 };
        _sat = new CheckBox { Text = "FT-847 im SAT-Modus?", AutoSize = true,
            Font = new Font("Segoe UI", 11, FontStyle.Bold) };
        _menu41 = new CheckBox { Text = "FT-847 Menü 41 X-RPT auf ON?", AutoSize = true,
            Font = new Font("Segoe UI", 11, FontStyle.Bold) };
        _title = new Label { Name = "title", Text = Title, AutoSize = true,
                             Margin = new Padding(0, 0, 0, 8) };
        _fm = new Label { Name = "fm", Text = "FM", AutoSize = true, Padding = new Padding(8, 6, 0, 0) };
        _languageLabel = new Label { Name = "languageLabel", Text = "Sprache", AutoSize = true, Margin = new Padding(0, 0, 0, 2) };
        _languageBox = new ComboBox { Name = "language", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        _xrptHint = new Label { Name = "xrptHint", AutoSize = true, Visible = false,
                                Margin = new Padding(18, 2, 0, 0), ForeColor = Color.FromArgb(120, 72, 0) };
        _info = new Button { Text = "Info", AutoSize = true, Margin = new Padding(4) };
        _run = new Button { Name = "run", Text = "Start", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                            MinimumSize = new Size(120, 40), Font = new Font("Segoe UI", 14, FontStyle.Bold),
                            Margin = new Padding(8, 6, 8, 0), UseVisualStyleBackColor = false, BackColor = Color.FromArgb(210, 236, 210) };
        // A 1×1 button placed off screen at tab index 0. It takes the startup focus so neither
        // frequency combo starts focused with its text highlighted.
        _focusSink = new Button { TabStop = true, TabIndex = 0, Size = new Size(1, 1), Location = new Point(-20, -20) };
        _link = new Lamp("CAT"); // Tooltip: UiTips.
        _direction = new DirectionReadout();
        _faultLamp = new Lamp("Störung");

        Text = Title; Font = new Font("Segoe UI", 10); MinimumSize = new Size(480, 360);
        ClientSize = new Size(720, 480);
        StartPosition = FormStartPosition.CenterScreen;
        BackColor = Color.FromArgb(244, 246, 248);
        LoadWindowIcon();
        Build();
        // File work happens on Load, not in the constructor. FitTimingCombos runs after
        // LoadSettings so widths are measured on the captions of the loaded language.
        Load += (_, _) => { LoadSettings(); FitTimingCombos(); };
        FormClosing += OnClosing;
    }

    private void Build()
    {
        var root = new TableLayoutPanel
        {
            Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
            ColumnCount = 1, RowCount = 5, Padding = new Padding(8)
        };
        _root = root;
        // Five auto-size rows, one for each control added below: title, header, connection, timing
        // and action row.
        for (var position = 0; position < 5; position++) root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        root.ColumnStyles.Clear();
        root.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        root.Controls.Add(_title);
        root.Controls.Add(HeaderRow());  // SAT/Bestaetigung/Sprache nebeneinander.
        root.Controls.Add(ConnectionRow());
        root.Controls.Add(TimingRow());
        root.Controls.Add(ActionRow());
        Controls.Add(root);
        // Added to the form, not to the layout table, so its off-screen Location is kept.
        Controls.Add(_focusSink);

        // These first fills use the language-neutral Label of each choice; ApplyLanguage later
        // swaps them for localized captions at the same positions.
        FillChoices(_dwell, TimeChoices.Dwell);
        FillChoices(_tail, TimeChoices.Tail);
        FillChoices(_debounce, TimeChoices.Debounce);
        FillChoices(_settle, TimeChoices.Settle);
        FillChoices(_watch, TimeChoices.Supervisory);
        FillChoices(_busyLimit, TimeChoices.MaxBusy);
        // Only three of the policy's baud items are offered; LoadSettings falls back to "57600"
        // when the saved hint is not among them.
        foreach (var item in BaudRatePolicy.ComboItems.Where(item => item is "4800" or "9600" or "57600")) _bauds.Items.Add(item);

        _info.Click += (_, _) => ShowInfo();
        // One button toggles. While the worker is still starting and the machine is not armed yet,
        // a click reaches StartRepeater, which returns early because _connectBusy is set.
        _run.Click += (_, _) => { if (_liveMachine?.Armed == true) StopRepeater(); else StartRepeater(); };
        _sat.CheckedChanged += (_, _) => OnSatChanged();
        _menu41.CheckedChanged += (_, _) => OnAcknowledgementChanged();
        foreach (var timing in new[] { _dwell, _tail, _debounce, _settle, _watch, _busyLimit })
            timing.SelectedIndexChanged += (_, _) => PushLiveParameters();
        // The port list is rebuilt each time the dropdown opens, so newly attached adapters
        // appear.
        _ports.DropDown += (_, _) => RefreshPorts();
        NameControls();
        AttachTips();
        UpdateButtons();
    }

    private Control HeaderRow()
    {
        // Single non-wrapping row: acknowledgement panel, run button, then language panel.
        var row = new FlowLayoutPanel
        {
            AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
            WrapContents = false, FlowDirection = FlowDirection.LeftToRight,
            Margin = new Padding(0, 0, 0, 8)
        };
        row.Controls.Add(InterlockPanel());
        row.Controls.Add(_run);
        row.Controls.Add(LanguagePanel());
        return row;
    }

    private Control InterlockPanel()
    {
        var panel = new FlowLayoutPanel
        {
            AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
            FlowDirection = FlowDirection.TopDown, WrapContents = false,
            BackColor = Color.FromArgb(255, 244, 214),
            Padding = new Padding(6, 4, 8, 4), Margin = new Padding(0, 0, 8, 0)
        };
        // Kept so FitYellowPanel can set its minimum width and FitToContent can find its host row.
        _interlockPanel = panel;
        _sat.Margin = new Padding(0, 2, 0, 2);
        _menu41.Margin = new Padding(0, 2, 0, 2);
        panel.Controls.Add(_sat);
        panel.Controls.Add(_menu41);
        panel.Controls.Add(_xrptHint);
        return panel;
    }

    private Control LanguagePanel()
    {
        var panel = new FlowLayoutPanel
        {
            AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
            FlowDirection = FlowDirection.TopDown, WrapContents = false,
            Margin = new Padding(8, 0, 0, 0)
        };
        _languageBox.Margin = new Padding(0, 2, 0, 0);
        // Items are the stored names of the languages, the same strings ShowLanguage and
        // OnLanguageChosen look up and parse.
        foreach (var choice in UiLanguageNames.All)
            _languageBox.Items.Add(UiLanguageNames.Store(choice));
        // The initial index is set before the handler is attached below, so this assignment does
        // not run OnLanguageChosen.
        _languageBox.SelectedIndex = 0;
        _languageBox.SelectedIndexChanged += (_, _) => OnLanguageChosen();
        _info.Margin = new Padding(0, 6, 0, 0);
        panel.Controls.Add(_languageLabel);
        panel.Controls.Add(_languageBox);
        panel.Controls.Add(_info);
        return panel;
    }

    private Control ConnectionRow()
    {
        var row = Row();
        // Caption names here are the keys SetCaption uses to localize the labels.
        row.Controls.Add(Caption("portLabel", "Port")); row.Controls.Add(_ports);
        row.Controls.Add(Caption("baudLabel", "Baud")); row.Controls.Add(_bauds);
        row.Controls.Add(Caption("vhfLabel", "VHF")); row.Controls.Add(_vhf);
        row.Controls.Add(Caption("uhfLabel", "UHF")); row.Controls.Add(_uhf);
        row.Controls.Add(_fm);
        return row;
    }

    private Control TimingRow()
    {
        var row = new FlowLayoutPanel
        {
            AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.LeftToRight,
            Margin = new Padding(0, 8, 0, 14)
        };
        // Label names inside each TimingChoice panel are the SetCaption keys; these German
        // captions are replaced by ApplyLanguage.
        row.Controls.Add(TimingChoice("dwellLabel", "Verweilzeit", _dwell));
        row.Controls.Add(TimingChoice("tailLabel", "Nachlauf", _tail));
        row.Controls.Add(TimingChoice("debounceLabel", "Entprellung", _debounce));
        row.Controls.Add(TimingChoice("settleLabel", "Setzzeit", _settle));
        row.Controls.Add(TimingChoice("watchLabel", "Abschalten nach", _watch));
        row.Controls.Add(TimingChoice("busyLabel", "Belegt max.", _busyLimit));
        return row;
    }

    private Control ActionRow()
    {
        // Lamps sit in a row inside a top-down panel that only adds the top margin.
        var row = Row(); row.Controls.Add(_link);
        row.Controls.Add(_direction);
        row.Controls.Add(_faultLamp);
        var lower = new FlowLayoutPanel
        {
            AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false,
            Margin = new Padding(0, 4, 0, 0)
        };
        lower.Controls.Add(row);
        return lower;
    }

    private void OnAcknowledgementChanged()
    {
        // Controls are allowed only when OperationGate accepts both confirmations; the result goes
        // into _operatorReady.
        var ready = OperationGate.AllowsControls(_sat.Checked, _menu41.Checked);
        _operatorReady = ready;
        // If a confirmation is withdrawn while the machine is armed and the gate asks for it, the
        // repeater is stopped at once.
        if (OperationGate.StopBecauseReleased(ready, _liveMachine?.Armed == true)) StopRepeater();
        UpdateHint();
        UpdateButtons();
    }

    private void OnSatChanged()
    {
        // Changes made by FailSat or ClearChecks only refresh the hint; no pulse is sent and no
        // stop is checked.
        if (_adjustingChecks) { UpdateHint(); return; }

        if (_sat.Checked)
        {
            // Checking SAT needs a successful pulse. On failure FailSat has already unchecked the
            // box, and the acknowledgement state is not recomputed here.
            if (!TrySatPulse()) return;
        }
        else _satLatched = false;

        OnAcknowledgementChanged();
    }

    private void UpdateHint()
    {
        // The hint shows only after a latched pulse with SAT still checked. FitToContent waits for
        // _ready so the window is not resized during loading.
        _xrptHint.Visible = _sat.Checked && _satLatched;
        _xrptHint.Text = UiPhrases.Get(_ui, "xrptHint");
        FitYellowPanel();
        if (_ready) FitToContent();
    }

    private bool TrySatPulse()
    {
        // No pulse while a connect is in progress or a session holds the port.
        if (_connectBusy || _session is not null) return false; // Kein Koppeln-Puls unter Last.

        // The pulse opens its own short-lived port; the transport is never stored in _transport.
        if (!TryOpen(out var transport, out var stream, out var error)) { FailSat(error); return false; }

        _connectBusy = true;
        // _satLatched becomes true only when SatPulse.Send returns without one of the caught
        // exceptions.
        try { SatPulse.Send(transport); _satLatched = true; return true; }
        catch (Exception ex) when (ex is CatLinkException or LiveCommandRejectedException or IOException or InvalidOperationException)
        {
            // Only these four exception types are turned into a note. Others propagate to the
            // event handler, but the finally block still runs.
            FailSat(UiPhrases.Get(_ui, "satFailed") + ex.Message); return false;
        }
        finally { stream.Dispose(); _connectBusy = false; UpdateButtons(); }
    }

    private void FailSat(string message)
    {
        // The flag makes the nested CheckedChanged from the next line take the early exit in
        // OnSatChanged instead of pulsing again.
        _adjustingChecks = true;
        _sat.Checked = false;
        _satLatched = false;
        _adjustingChecks = false;
        Note(message);
        UpdateHint();
        UpdateButtons();
    }

    private void StartRepeater()
    {
        // Guard order matters. Busy or armed returns silently; the callsign check comes before any
        // port work, then the acknowledgement gate, then validation, and only then is the port
        // opened.
        if (_connectBusy || _liveMachine?.Armed == true) return;
        // Callsign check must execute before the port opens.
        if (!CallsignGuard.Intact()) { MessageBox.Show(UiPhrases.Get(_ui, "callsignBroken"), Title, MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
        if (OperationGate.BlocksConnect(_sat.Checked, _menu41.Checked))
        { MessageBox.Show(OperationGate.ConnectQuestion(_ui), Title, MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
        // The choices are validated here and again inside TryOpen, so an invalid frequency stops
        // the start before a port is touched.
        if (!TryReadChoices(out var settings, out var vhf, out var uhf, out var error)) { Note(error); return; }
        if (!TryOpen(out var transport, out var stream, out error)) { Note(error); return; }

        _connectBusy = true;
        // The link fields are stored before tuning so AbandonLink can clear them if ConnectTune
        // fails.
        _stream = stream;
        _transport = transport;
        _session = new ReadOnlyCatSession(transport, _log);
        try
        {
            ConnectTune.SendOnConnect(_session, transport, vhf, uhf);
            _tuned = true;
            // Remembered only after SendOnConnect returns; a failed tune leaves the previous
            // values.
            _sentA = vhf.Hertz;
            _sentB = uhf.Hertz;
        }
        catch (Exception ex) when (ex is CatLinkException or LiveCommandRejectedException or IOException or InvalidOperationException)
        {
            // Unlike ReleasePort, no release frame is sent; the stream is disposed and the fields
            // are cleared. _connectBusy is reset here because no worker will run.
            AbandonLink(UiPhrases.Get(_ui, "tuneFailed") + ex.Message); _connectBusy = false; return;
        }

        var cts = new CancellationTokenSource();
        // Any earlier loop token is cancelled before the new one replaces it.
        _liveLoop?.Cancel();
        _liveLoop = cts;
        UpdateButtons();
        // The worker gets the settings and frequencies validated above. Later edits reach the
        // machine only through PushLiveParameters and ApplyLive.
        _liveWorker = Task.Run(() => RunLoop(cts, settings, vhf, uhf));
    }

    private void RunLoop(CancellationTokenSource cts, OperatorSettings settings,
                         RadioFrequency vhf, RadioFrequency uhf)
    {
        try
        {
            // The transport is read once. StopRepeater and OnClosing wait for this loop to end
            // before they release it.
            var transport = _transport;
            if (transport is null || cts.IsCancellationRequested) return;

            var endpoint = new LiveCrossbandEndpoint(transport, _gate, _log);
            // Built on the worker thread with the Europe band profile, the same profile
            // TryReadChoices validates against.
            var machine = new RepeaterStateMachine(endpoint, _executor, _log, _clock, BandProfile.Europa);
            machine.DisplayLanguage = _ui;
            // Units differ by argument: debounce, hang, dwell and settle are milliseconds,
            // stuck-busy is seconds, supervisory is minutes. For example SupervisoryMinutes 10
            // becomes a ten-minute span.
            machine.Start(vhf, uhf,
                          TimeSpan.FromMilliseconds(settings.DebounceMs),
                          TimeSpan.FromMilliseconds(settings.HangMs),
                          TimeSpan.FromMilliseconds(settings.DwellMs),
                          TimeSpan.FromMilliseconds(settings.SettleMs),
                          TimeSpan.FromSeconds(settings.StuckBusySeconds),
                          TimeSpan.FromMinutes(settings.SupervisoryMinutes));
            _liveMachine = machine;
            OnUi(UpdateButtons);

            // The loop also ends when the machine disarms itself, such as on its own supervisory
            // or busy limits.
            while (!cts.IsCancellationRequested && machine.Armed)
            {
                machine.Tick();
                OnUi(PaintLamps);
                // WaitOne returns true as soon as the token is cancelled, so a stop does not wait
                // out the full 200 ms pause.
                if (cts.Token.WaitHandle.WaitOne(200)) break;
            }

            // OnUi queues this with BeginInvoke, so a UI thread blocked in StopRepeater's Wait is
            // not needed here. By the time it runs after such a stop, ReleasePort has cleared
            // _session and only the repaint happens. After a self-disarm the session is still set,
            // and the port is released here.
            OnUi(() => { if (_session is not null) { ReleasePort(false); ClearChecks(); } PaintLamps(); UpdateButtons(); });
        }
        catch (Exception fault)
        {
            // The message is copied out first so the queued closure does not hold the exception.
            var message = fault.Message;
            OnUi(() => AbandonLink(message));
        }
        finally { _connectBusy = false; OnUi(UpdateButtons); }
    }

    private void StopRepeater()
    {
        _liveLoop?.Cancel();                                        // Keine Ticks mehr.
        // The worker ends its tick first, so the release below never shares the port with it.
        _liveWorker?.Wait();
        // Run only if the loop left the machine armed, for example after cancellation mid-session.
        if (_liveMachine?.Armed == true) _liveMachine.EndLocal();   // No CAT from the close path.
        // Sends the release frame over the still-open transport, then disposes the stream.
        ReleasePort(false);
        // Both confirmations are withdrawn after every stop, so the operator must tick them again
        // before the next start.
        ClearChecks();
        PaintLamps();
        UpdateButtons();
    }

    private void ReleasePort(bool reopenIfClosed)
    {
        // Close path only: if a SAT pulse latched but no port is open, a fresh port is opened just
        // to send the release frame.
        if (_transport is null && reopenIfClosed && _satLatched)
        {
            // If reopening fails, the error is noted and the fields stay as they are.
            if (!TryOpen(out var transport, out var stream, out var error)) { Note(error); return; }
            _transport = transport; _stream = stream;
        }

        if (_transport is not null) PortRelease.Send(_transport, _log);
        _stream?.Dispose(); _stream = null;
        _session = null; _transport = null;
        // _satLatched is not touched here; ClearChecks resets it.
        _tuned = false;
    }

    private void ClearChecks()
    {
        // The muted SAT change sends no pulse, but the menu checkbox change still runs
        // OnAcknowledgementChanged.
        _adjustingChecks = true;
        _sat.Checked = false;
        _menu41.Checked = false;
        _satLatched = false;
        _adjustingChecks = false;
        UpdateHint();
    }

    private bool TryOpen(out LiveCatTransport transport, out SerialByteStream stream, out string error)
    {
        transport = null!; stream = null!; error = "";
        // Even the SAT pulse path validates timings and both frequencies first, and takes its read
        // timeout and command gap from the cloned settings.
        if (!TryReadChoices(out var settings, out _, out _, out error)) return false;

        LineOpenRequest request;
        try
        {
            // DTR and RTS are always requested off. RequireExplicit rejects an unset or
            // placeholder port with ArgumentException.
            request = PortSelection.RequireExplicit(_ports.SelectedItem as string,
                                                     BaudRatePolicy.ParseSelection(_bauds.SelectedItem as string),
                                                     dtr: false, rts: false);
        }
        catch (ArgumentException ex) { error = _ui == UiLanguage.German ? ex.Message : UiPhrases.Get(_ui, "portOrBaud"); return false; }

        try
        {
            // If the constructor throws, stream keeps the null from above, hence the
            // null-conditional dispose in the catch.
            stream = new SerialByteStream(request);
            stream.Open();
            transport = new LiveCatTransport(stream, _log,
                TimeSpan.FromMilliseconds(settings.ReadTimeoutMs),
                TimeSpan.FromMilliseconds(settings.PostCommandGapMs), _clock, _gate);
            return true;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException
                                       or InvalidOperationException or ArgumentException)
        {
            // On false the out values are not usable; callers only read them after a true result.
            stream?.Dispose(); error = UiPhrases.Get(_ui, "portBusy") + ex.Message; return false;
        }
    }

    private void AbandonLink(string message)
    {
        // Drops the link without a release frame. _liveMachine is kept, so its Armed state still
        // drives the buttons.
        _stream?.Dispose(); _stream = null; _session = null; _transport = null; _tuned = false;
        Note(message); PaintLamps(); UpdateButtons();
   }

    private void PushLiveParameters()
    {
        // Ignored before loading completes, during caption refills, or when no machine is armed.
        if (!_ready || _suppressTune || _liveMachine?.Armed != true) return;
        // Invalid input is dropped here without a note; the machine keeps its last values.
        if (!TryReadChoices(out var settings, out var vhf, out var uhf, out _)) return;
        _liveMachine.ApplyLive(vhf, uhf,
            TimeSpan.FromMilliseconds(settings.DebounceMs),
            TimeSpan.FromMilliseconds(settings.HangMs),
            TimeSpan.FromMilliseconds(settings.DwellMs),
            TimeSpan.FromMilliseconds(settings.SettleMs),
            TimeSpan.FromSeconds(settings.StuckBusySeconds),
            TimeSpan.FromMinutes(settings.SupervisoryMinutes));
    }

    private void LoadSettings()
    {
        // Loaded from settings.json next to the executable (see SettingsPath).
        _settings = SettingsStore.Load(SettingsPath());
        _ui = UiLanguageNames.Parse(_settings.Language);
        // Stored timings that are not exact presets are moved to the nearest one; each move is
        // logged as one local note.
        var snaps = _settings.SnapToNearestPresets();
        if (snaps.Count > 0)
        {
            var note = UiPhrases.Get(_ui, "snapLead") + string.Join(" ", snaps.Select(snap => snap.Text(_ui)));
            _log.Note(FrameSource.Local, note);
        }
        TopMost = false;
        FillFrequency(_vhf, _settings.VhfFavorites, _settings.FrequencyA);
        FillFrequency(_uhf, _settings.UhfFavorites, _settings.FrequencyB);
        // Select leaves the index from FillChoices (0) when a stored amount is not in the list.
        Select(_dwell, TimeChoices.Dwell, _settings.DwellMs);
        Select(_tail, TimeChoices.Tail, _settings.HangMs);
        Select(_debounce, TimeChoices.Debounce, _settings.DebounceMs);
        Select(_settle, TimeChoices.Settle, _settings.SettleMs);
        Select(_watch, TimeChoices.Supervisory, _settings.SupervisoryMinutes);
        Select(_busyLimit, TimeChoices.MaxBusy, _settings.StuckBusySeconds);
        // No port is selected yet, so RefreshPorts falls back to the saved PortHint.
        RefreshPorts();
        var baudIndex = _bauds.Items.IndexOf(_settings.BaudHint.ToString(CultureInfo.InvariantCulture));
        _bauds.SelectedIndex = baudIndex >= 0 ? baudIndex : _bauds.Items.IndexOf("57600");
        // Both flags are raised before the language is shown. Positioning the combo then does not
        // re-enter OnLanguageChosen, and refills do not push timings to a machine.
        _languageQuiet = true; _suppressTune = true;
        ShowLanguage(UiLanguageNames.Parse(_settings.Language));
        _languageQuiet = false;
        ApplyLanguage();
        _suppressTune = false;
        UpdateButtons();
        PaintLamps();
        // Set last; until now SaveSettings, PushLiveParameters and FitToContent from UpdateHint
        // stay inactive.
        _ready = true;
    }

    private void OnLanguageChosen()
    {
        if (_languageQuiet) return;
        _ui = UiLanguageNames.Parse(_languageBox.SelectedItem as string);
        ApplyLanguage();
        // A language change saves all current form values as well, not just the language.
        if (_ready) SaveSettings();
    }

    private void ShowLanguage(UiLanguage language)
    {
        var store = UiLanguageNames.Store(language);
        var position = _languageBox.Items.IndexOf(store);
        // An unknown stored name falls back to the first entry; _ui is then re-read from the combo
        // so it matches what is shown.
        _languageBox.SelectedIndex = position >= 0 ? position : 0;
        _ui = UiLanguageNames.Parse(_languageBox.SelectedItem as string);
    }

    private void ApplyLanguage()
    {
        // The previous value is restored at the end, so a call nested in LoadSettings keeps
        // suppression until LoadSettings lowers it itself.
        var saved = _suppressTune;
        _suppressTune = true;
        ApplyFonts();
        _sat.Text = UiPhrases.Get(_ui, "sat");
        _menu41.Text = UiPhrases.Get(_ui, "menu41");
        _info.Text = UiPhrases.Get(_ui, "info");
        UpdateButtons();
        _languageLabel.Text = UiPhrases.Get(_ui, "languageCaption");
        UpdateHint();
        SetCaption("portLabel", "portLabel");
        SetCaption("baudLabel", "baudLabel");
        SetCaption("vhfLabel", "vhfLabel");
        SetCaption("uhfLabel", "uhfLabel");
        SetCaption("dwellLabel", "dwellLabel");
        SetCaption("tailLabel", "tailLabel");
        SetCaption("debounceLabel", "debounceLabel");
        SetCaption("settleLabel", "settleLabel");
        SetCaption("watchLabel", "watchLabel");
        SetCaption("busyLabel", "busyLabel");
        // Refill keeps each selected index, so the chosen amounts survive the caption swap.
        Refill(_dwell, TimeChoices.Dwell); Refill(_tail, TimeChoices.Tail);
        Refill(_debounce, TimeChoices.Debounce); Refill(_settle, TimeChoices.Settle);
        Refill(_watch, TimeChoices.Supervisory); Refill(_busyLimit, TimeChoices.MaxBusy);
        // A running machine is told the new language directly; the worker also set it at start.
        if (_liveMachine is not null) _liveMachine.DisplayLanguage = _ui; // Laufende Phasenzeile folgt der Sprache.
        // Rebuilds the list so the placeholder entry appears in the new language.
        if (_ready || _ports.Items.Count > 0) RefreshPorts();
        FitTimingCombos();
        FitFrequencyCombos();
        FitActionButtons();
        FitLanguageCombo();
        AttachTips();
        PaintLamps();
        // Sizes are refitted after fonts and captions change, because every measurement above
        // depends on them.
        FitToContent();
        _suppressTune = saved;
    }

    private void FitToContent()
    {
        if (_root is null) return;
        // Cleared first so the window can shrink when the new content is narrower.
        MinimumSize = Size.Empty;
        _root.PerformLayout(); PerformLayout();
        var preferred = _root.GetPreferredSize(Size.Empty);
        var width = preferred.Width;
        // Height is summed row by row. For example, padding 8 gives 16, and a 30 px row with
        // margins 0,8 adds 38, giving 54.
        var height = _root.Padding.Vertical;
        foreach (Control control in _root.Controls)
        {
            control.PerformLayout();
            var size = control.GetPreferredSize(Size.Empty);
            width = Math.Max(width, size.Width + control.Margin.Horizontal + _root.Padding.Horizontal);
            // The larger of preferred and actual height is used, so a row already stretched by
            // layout is not cut.
            height += Math.Max(size.Height, control.Height) + control.Margin.Vertical;
        }
        if (_interlockPanel is not null)
        {
            var host = _interlockPanel.Parent; // Die Bestätigungsgruppe sitzt in der Kopfzeile.
            if (host is not null)
            {
                // The header row is re-measured from its children using MinimumSize as a floor,
                // because FitYellowPanel sets the acknowledgement panel's width that way.
                var fit = host.Padding.Horizontal;
                foreach (Control item in host.Controls)
                {
                    var preferredSize = item.GetPreferredSize(Size.Empty);
                    fit += Math.Max(preferredSize.Width, item.MinimumSize.Width)
                           + item.Margin.Horizontal;
                }
                width = Math.Max(width, fit + host.Margin.Horizontal + _root.Padding.Horizontal + 8);
            }
        }
        // Each direction gets 20 px of slack; Math.Max keeps the size at least 1.
        ClientSize = new Size(Math.Max(width + 20, 1), Math.Max(height + 20, 1));
        if (preferred.Width + 20 > ClientSize.Width || preferred.Height + 20 > ClientSize.Height)
            ClientSize = new Size(Math.Max(ClientSize.Width, preferred.Width + 20),
                                  Math.Max(ClientSize.Height, preferred.Height + 20));
        // The fitted size becomes the minimum, so the user cannot shrink the window below its
        // content.
        MinimumSize = Size;
        KeepOnScreen();
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        FitFrequencyCombos(); // Top-Down-Layout wird erst beim ersten Anzeigen abgeschlossen.
        FitToContent();
        // Queued so focus is set after the pending show and layout messages.
        BeginInvoke(new Action(FinishStartupFocus));
    }

    private void FinishStartupFocus()
    {
        _focusSink.Focus(); ActiveControl = _focusSink;
        // Ends the combos' quiet mode, so after startup the operator's own selections are no
        // longer overridden.
        _vhf.ReleaseHighlight(); _uhf.ReleaseHighlight();
        ClearFrequencyHighlight();
        BeginInvoke(new Action(ClearFrequencyHighlight)); // Nach der letzten Auffrischung erneut nullen.
    }

    private void ClearFrequencyHighlight()
    {
        _vhf.SelectionStart = _vhf.Text.Length; _vhf.SelectionLength = 0;
        _uhf.SelectionStart = _uhf.Text.Length; _uhf.SelectionLength = 0;
    }

    /// <summary>
    /// Keeps the whole window inside the working area of its current screen.
    /// </summary>
    private void KeepOnScreen()
    {
        if (!IsHandleCreated) return;
        var desk = Screen.FromControl(this).WorkingArea;
        // With desk 0..1920, width 800 and Left 1500, Left clamps to 1120. If the window is wider
        // than the area, Math.Max pins it to the left edge.
        var left = Math.Clamp(Left, desk.Left, Math.Max(desk.Left, desk.Right - Width));
        var top = Math.Clamp(Top, desk.Top, Math.Max(desk.Top, desk.Bottom - Height));
        Location = new Point(left, top);
    }

    private void ApplyFonts()
    {
        // Fonts come from UiFonts per language; the FM label derives its bold font from the new
        // form font.
        Font = UiFonts.Create(_ui, 10);
        _sat.Font = UiFonts.Create(_ui, 11, FontStyle.Bold);
        _menu41.Font = UiFonts.Create(_ui, 11, FontStyle.Bold);
        _title.Font = UiFonts.Create(_ui, 18, FontStyle.Bold);
        _fm.Font = new Font(Font, FontStyle.Bold);
        _run.Font = UiFonts.Create(_ui, 14, FontStyle.Bold);
    }

    private void SetCaption(string controlName, string phraseKey)
    {
        var map = new Dictionary<string, Control>(StringComparer.Ordinal);
        // The whole control tree is re-indexed on every call; names must be unique, because a
        // later duplicate in the walk overwrites an earlier one.
        IndexControls(this, map);
        if (map.TryGetValue(controlName, out var label)) label.Text = UiPhrases.Get(_ui, phraseKey);
    }

    private void Refill(ComboBox box, TimeChoice[] choices)
    {
        var position = box.SelectedIndex;
        box.Items.Clear();
        foreach (var choice in choices) box.Items.Add(choice.Caption(_ui));
        // The old index is restored only if it still exists in the refilled list.
        if (position >= 0 && position < box.Items.Count) box.SelectedIndex = position;
    }

    private void SaveSettings()
    {
        // Only an accepted pair is remembered in the lists. Timings are read before any validation,
        // so they are current even when a frequency fails, and the frequency fields below are
        // stored as typed.
        if (TryReadChoices(out var settings, out var vhf, out var uhf, out _))
        { RememberFrequency(_vhf, settings.VhfFavorites, vhf); RememberFrequency(_uhf, settings.UhfFavorites, uhf); }
        // These three flags are always saved with fixed values, whatever the loaded file held.
        settings.RememberSettings = true; settings.AlwaysOnTop = false; settings.ShowLog = false;
        settings.Language = UiLanguageNames.Store(_ui);
        // Keeps the previous port and baud hints when nothing parseable is selected.
        settings.PortHint = _ports.SelectedItem as string ?? settings.PortHint;
        settings.BaudHint = BaudRatePolicy.ParseSelection(_bauds.SelectedItem as string) ?? settings.BaudHint;
        // The stored favorites are the combo items after deduplication, which include any entry
        // RememberFrequency just added.
        settings.VhfFavorites = Items(_vhf);
        settings.UhfFavorites = Items(_uhf);
        settings.FrequencyA = _vhf.Text.Trim();
        settings.FrequencyB = _uhf.Text.Trim();
        _settings = settings;
        // A failed write only produces a note; closing or changing the language goes on.
        try { SettingsStore.Save(SettingsPath(), settings); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        { Note(UiPhrases.Get(_ui, "settingsNotSaved") + ex.Message); }
    }

    private bool TryReadChoices(out OperatorSettings settings, out RadioFrequency vhf,
                                 out RadioFrequency uhf, out string error)
    {
        // The settings out value is always filled, even on a false result, so SaveSettings can
        // still store the timings.
        settings = Clone(_settings); vhf = default; uhf = default; error = "";
        settings.DwellMs = Amount(_dwell, TimeChoices.Dwell, settings.DwellMs);
        settings.HangMs = Amount(_tail, TimeChoices.Tail, settings.HangMs);
        settings.DebounceMs = Amount(_debounce, TimeChoices.Debounce, settings.DebounceMs);
        settings.SettleMs = Amount(_settle, TimeChoices.Settle, settings.SettleMs);
        settings.SupervisoryMinutes = Amount(_watch, TimeChoices.Supervisory, settings.SupervisoryMinutes);
        settings.StuckBusySeconds = Amount(_busyLimit, TimeChoices.MaxBusy, settings.StuckBusySeconds);
        // Timing validation comes first; its message wins over any frequency error.
        var timing = OperatorSettings.TimingError(settings, _ui);
        if (timing is not null) { error = timing; return false; }
        // The short-circuit means the UHF text is parsed only when the VHF text parsed.
        if (!RadioFrequency.TryParseMhz(_vhf.Text, _ui, out vhf, out error)
            || !RadioFrequency.TryParseMhz(_uhf.Text, _ui, out uhf, out error)) return false;

        // Both values may parse yet be rejected as a pair under the Europe band profile.
        var relation = FrequencyValidator.Validate(vhf, uhf, BandProfile.Europa, _ui);
        if (!relation.Accepted) { error = relation.Message; return false; }
        return true;
    }

    private void RefreshPorts()
    {
        var selected = _ports.SelectedItem as string;
        string[] sourceNames;
        // If the system port query throws IOException, the list falls back to only the
        // placeholder.
        try { sourceNames = SerialPort.GetPortNames(); }
        catch (IOException) { sourceNames = []; }
        var names = PortSelection.ComboItems(sourceNames, UiPhrases.Get(_ui, "portPlaceholder"));
        _ports.Items.Clear();
        foreach (var name in names) _ports.Items.Add(name);
        // A real selection survives the refresh; an unset one falls back to the saved hint.
        var wanted = PortSelection.IsUnset(selected) ? _settings.PortHint : selected;
        _ports.SelectedIndex = PortSelection.InitialIndex(names, wanted); // Platzhalter statt eines hart gewaehlten COM.
    }

    private void PaintLamps()
    {
        var machine = _liveMachine;
        // A null transport counts as not faulted here; the link is green whenever a session exists
        // and its transport has not reported a fault.
        var connected = _session is not null && _transport is not { IsFaulted: true };
        // While armed, tuning and direction come from the machine; otherwise from the connect tune
        // flag and its initial direction.
        var tuned = machine?.Armed == true ? machine.FrequenciesCommanded : _tuned;
        var direction = machine?.Armed == true ? machine.Direction : ConnectTune.InitialDirection;
        var (receive, transmit) = RepeaterLamps.DirectionParts(tuned, direction);
        // The readout is highlighted only when tuned and the machine's last E7 and F7 replies show
        // both receiving and transmitting.
        var repeating = tuned && RepeaterLamps.Receiving(machine?.Armed == true, machine?.LastE7)
                        && RepeaterLamps.Transmitting(machine?.Armed == true, machine?.LastE7, machine?.LastF7);
        var fault = RepeaterLamps.Faulted(machine?.Fault, _transport?.IsFaulted == true);
        // The link dot is always on; only its colour tells connected from not connected.
        _link.Set(UiPhrases.Get(_ui, "linkIdle"), true, connected ? Color.SeaGreen : Color.Firebrick);
        _direction.Show(receive, transmit, repeating);
        _faultLamp.Set(UiPhrases.Get(_ui, "faultIdle"), fault, Color.Firebrick);
        // The direction tooltip gains the commanded pair text only while tuned with a machine
        // present.
        if (_tips is not null && machine is not null && tuned)
            _direction.ApplyTip(_tips,
                UiTips.For(_ui)["direction"] + " " + machine.CommandedPairText);
    }

    private void UpdateButtons()
    {
        var armed = _liveMachine?.Armed == true;
        // Stays enabled while armed so Stop remains reachable; otherwise disabled during a pulse
        // or connect.
        _run.Enabled = armed || !_connectBusy;
        _run.Text = UiPhrases.Get(_ui, armed ? "stop" : "start");
        _run.BackColor = armed ? Color.FromArgb(255, 210, 210) : Color.FromArgb(210, 236, 210);
        // Port and baud stay locked while armed or busy, since they are read only when a port
        // opens.
        foreach (var control in new Control[] { _ports, _bauds })
            control.Enabled = !armed && !_connectBusy;
    }

    private void OnClosing(object? sender, FormClosingEventArgs e)
    {
        // Stoppen, loesen und danach erst Einstellungen speichern.
        if (_session is not null || _liveMachine?.Armed == true || _satLatched)
        {
            // As in StopRepeater, the worker ends before the port is released.
            _liveLoop?.Cancel();
            // Blocks the UI thread until the worker ends; the worker's queued UI actions are
            // posted, not awaited.
            _liveWorker?.Wait();
            if (_liveMachine?.Armed == true) _liveMachine.EndLocal();
            // reopenIfClosed lets a latched SAT pulse be released even when no port is open at
            // close time.
            ReleasePort(reopenIfClosed: true);
        }
        // Saved on every close, after any release, whether or not a link existed.
        SaveSettings();
    }

    private void Note(string message)
    {
        // Blank or whitespace messages, such as the empty error from a successful read, are not
        // logged.
        if (string.IsNullOrWhiteSpace(message)) return;
        _log.Note(FrameSource.Local, message);
    }

    private void ShowInfo()
    {
        using var dialog = new Form
        {
            Text = "Info", FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false,
            ShowInTaskbar = false, Font = Font, ClientSize = new Size(480, 460)
        };
        // The operating steps text gets the version and notice lines appended.
        var info = ReadOnlyNotice(OperatorText.Steps(_ui)
            + "\r\n\r\nVersion " + VersionText + ".\r\n" + CopyrightNotice, 10);
        var buttons = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true, WrapContents = false, Padding = new Padding(0, 8, 0, 0)
        };
        var close = new Button { Text = UiPhrases.Get(_ui, "close"), AutoSize = true,
                                 DialogResult = DialogResult.OK };
        var legal = new Button { Text = "Legal", AutoSize = true };
        // Legal opens as a second modal dialog owned by the info dialog, not by the main form.
        legal.Click += (_, _) => ShowLegal(dialog);
        buttons.Controls.Add(close); buttons.Controls.Add(legal);
        // Close is both Enter and Escape target; its DialogResult ends ShowDialog.
        dialog.AcceptButton = close; dialog.CancelButton = close;
        dialog.Controls.Add(info); dialog.Controls.Add(buttons);
        dialog.ShowDialog(this);
    }

    private void ShowLegal(IWin32Window owner)
    {
        using var dialog = new Form
        {
            Text = "Legal", FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false,
            ShowInTaskbar = false, Font = Font, ClientSize = new Size(500, 520)
        };
        var close = new Button { Text = UiPhrases.Get(_ui, "close"), AutoSize = true,
                                 DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        dialog.AcceptButton = close; dialog.CancelButton = close;
        dialog.Controls.Add(ReadOnlyNotice(OperatorText.Legal(_ui), 8)); dialog.Controls.Add(close);
        dialog.ShowDialog(owner);
    }

    private TextBox ReadOnlyNotice(string text, float size = 10)
    {
        // Read-only, borderless and filling its dialog; TabStop false keeps focus on the buttons.
        var notice = new TextBox
        {
            ReadOnly = true, Multiline = true, BorderStyle = BorderStyle.None, Dock = DockStyle.Fill,
            BackColor = SystemColors.Window, Font = UiFonts.Create(_ui, size), Text = text, TabStop = false
        };
        notice.ScrollBars = ScrollBars.Vertical;
        return notice;
    }

    private void OnUi(Action action)
    {
        // Work for a disposed form, or one with no handle yet, is dropped. Calls from other
        // threads are queued with BeginInvoke; calls on the UI thread run inline.
        if (IsDisposed) return;
        // InvalidOperationException from BeginInvoke or the action is swallowed, so a worker
        // posting during shutdown does not fault.
        try { if (IsHandleCreated && InvokeRequired) BeginInvoke(action); else if (IsHandleCreated) action(); }
        catch (InvalidOperationException) { }
    }

    private static void FillChoices(ComboBox box, TimeChoice[] choices)
    {
        box.Items.Clear();
        foreach (var choice in choices) box.Items.Add(choice.Label);
        // Every timing list starts at its first entry until LoadSettings selects the saved amount.
        box.SelectedIndex = 0;
    }

    private static void Select(ComboBox box, TimeChoice[] choices, int amount)
    {
        // An amount not found in the choices leaves the current selection unchanged.
        var position = TimeChoices.IndexOf(choices, amount);
        if (position >= 0 && position < box.Items.Count) box.SelectedIndex = position;
    }

    private static int Amount(ComboBox box, TimeChoice[] choices, int fallback)
    {
        var position = box.SelectedIndex;
        // A negative or out-of-range index returns the fallback. For example, index 2 of the dwell
        // list returns TimeChoices.Dwell[2].Amount.
        return position < 0 || position >= choices.Length ? fallback : choices[position].Amount;
    }

    private static void FillFrequency(ComboBox box, IEnumerable<string> favorites, string selected)
    {
        box.Items.Clear();
        // Blank favorites are skipped and duplicates differing only in case keep their first
        // spelling.
        foreach (var item in favorites.Where(item => !string.IsNullOrWhiteSpace(item)).Distinct(StringComparer.OrdinalIgnoreCase))
            box.Items.Add(item);
        // The saved current text is added as an item if it is not already present, so it can be
        // picked again.
        if (!box.Items.Contains(selected)) box.Items.Add(selected);
        box.Text = selected;
        box.SelectionStart = selected.Length;
        box.SelectionLength = 0;
        // The caret goes to the end with no selection; quiet combos repeat this after their handle
        // exists.
        if (box is QuietCombo quiet) quiet.KeepCaretAtEnd();
    }

    private static void RememberFrequency(ComboBox box, List<string> favorites, RadioFrequency frequency)
    {
        // Stored with six decimals in invariant culture; 145.5 MHz becomes "145.500000".
        var text = frequency.Megahertz.ToString("0.000000", CultureInfo.InvariantCulture);
        if (!favorites.Contains(text, StringComparer.OrdinalIgnoreCase)) favorites.Add(text);
        if (!box.Items.Contains(text)) box.Items.Add(text);
    }

    private static List<string> Items(ComboBox box) =>
        box.Items.Cast<object>().Select(item => item.ToString() ?? "")
            .Where(item => item.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

    /// <summary>
    /// Field-by-field copy with DTR and RTS forced off. The favorites lists are new List instances,
    /// so edits do not reach _settings before SaveSettings assigns it.
    /// </summary>
    private static OperatorSettings Clone(OperatorSettings source) => new()
    {
        PortHint = source.PortHint, BaudHint = source.BaudHint, Region = source.Region,
        FrequencyA = source.FrequencyA, FrequencyB = source.FrequencyB, Dtr = false, Rts = false,
        DebounceMs = source.DebounceMs, HangMs = source.HangMs, DwellMs = source.DwellMs,
        PostCommandGapMs = source.PostCommandGapMs, ReadTimeoutMs = source.ReadTimeoutMs,
        PollIntervalMs = source.PollIntervalMs, SupervisoryMinutes = source.SupervisoryMinutes,
        StuckBusySeconds = source.StuckBusySeconds, SettleMs = source.SettleMs,
        RememberSettings = source.RememberSettings, ConnectOnStartup = source.ConnectOnStartup,
        StartRepeaterAfterConnect = source.StartRepeaterAfterConnect, AlwaysOnTop = source.AlwaysOnTop,
        ShowLog = source.ShowLog, Language = source.Language,
        VhfFavorites = source.VhfFavorites.ToList(), UhfFavorites = source.UhfFavorites.ToList()
    };

    private static string SettingsPath() => Path.Combine(AppContext.BaseDirectory, "settings.json");

    private static FlowLayoutPanel Row() => new()
    {
        AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.LeftToRight,
        Margin = new Padding(0, 2, 0, 2)
    };

    private static Label Caption(string name, string text) => new()
    {
        Name = name, Text = text, AutoSize = true, Padding = new Padding(8, 8, 4, 0)
    };

    /// <summary>
    /// Label above its combo. LabelWidth later reads this panel's labels to widen the combo to its
    /// caption.
    /// </summary>
    private static Control TimingChoice(string name, string caption, Control child)
    {
        var panel = new FlowLayoutPanel
        {
            AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
            FlowDirection = FlowDirection.TopDown, WrapContents = false,
            Margin = new Padding(0, 0, 4, 0)
        };
        panel.Controls.Add(new Label
        {
            Name = name, Text = caption, AutoSize = true,
            Margin = new Padding(0, 0, 0, 2)
        });
        child.Margin = new Padding(0, 0, 0, 4);
        panel.Controls.Add(child);
        return panel;
    }

    private void FitYellowPanel()
    {
        if (_interlockPanel is null) return;
        // Measured without padding on a single line so the result can be compared with the
        // checkbox texts.
        var hint = TextRenderer.MeasureText(UiPhrases.Get(_ui, "xrptHint"), _xrptHint.Font,
                                             Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
        // Gelber Rahmen: Breite frischt sich nach Sprach-/DPI-Neuaufbau mit auf.
        var sat = TextRenderer.MeasureText(_sat.Text, _sat.Font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
        var menu = TextRenderer.MeasureText(_menu41.Text, _menu41.Font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
        var hintWidth = hint.Width + _xrptHint.Margin.Horizontal + 8;
        // The wider checkbox text plus 28 px sets the checks' share; the panel minimum is the
        // larger of this and the hint width.
        var checksWidth = Math.Max(sat.Width, menu.Width) + 28;
        var width = Math.Max(hintWidth, checksWidth);
        _xrptHint.MaximumSize = Size.Empty;
        // The hint's minimum width is its measured text plus 4, so a long translation is not
        // wrapped.
        _xrptHint.MinimumSize = new Size(hint.Width + 4, 0);
        _interlockPanel.MinimumSize = new Size(width + _interlockPanel.Padding.Horizontal, 0);
    }

    /// <summary>
    /// The screen's dpi. Mono's Windows Forms has no Control.DeviceDpi, no DPI-change event and no
    /// per-dpi SystemInformation, so the combos are sized at the dpi the screen reports, with the
    /// system metrics taken at that dpi.
    /// </summary>
    private new int DeviceDpi
    {
        // A new Graphics is created on each read; FitFrequencyCombos reads it twice per combo.
        get { using var graphics = CreateGraphics(); return (int)graphics.DpiX; }
    }

    private void FitFrequencyCombos()
    {
        foreach (var box in new[] { _vhf, _uhf })
        {
            // A zero reading falls back to 96 dpi.
            var dpi = DeviceDpi > 0 ? DeviceDpi : 96;
            var scroll = SystemInformation.VerticalScrollBarWidth;
            var border = SystemInformation.BorderSize;
            var chromeWidth = border.Width * 2;
            // Width starts from the typed text and grows to the widest list item.
            var contentWidth = TextRenderer.MeasureText(box.Text, box.Font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine).Width;
            foreach (var item in box.Items)
            {
                var width = TextRenderer.MeasureText(item?.ToString() ?? "", box.Font, Size.Empty,
                                                     TextFormatFlags.NoPadding | TextFormatFlags.SingleLine).Width;
                contentWidth = Math.Max(contentWidth, width);
            }
            // Adds the scrollbar, both borders and max(10, dpi/8): 12 px at 96 dpi and 18 px at
            // 144 dpi.
            var fieldWidth = contentWidth + scroll + chromeWidth + Math.Max(10, dpi / 8);
            box.Width = fieldWidth;
            // The open list is never narrower than the field itself.
            box.DropDownWidth = Math.Max(fieldWidth, contentWidth + chromeWidth + 8);
        }
        ClearFrequencyHighlight();
    }

    private void FitTimingCombos()
    {
        var dpi = DeviceDpi > 0 ? DeviceDpi : 96;
        var scroll = SystemInformation.VerticalScrollBarWidth;
        var inset = Math.Max(8, dpi / 10);
        // 72 px at 96 dpi, scaled: 108 px at 144 dpi. The inset is max(8, dpi/10), so 9 px at 96
        // dpi.
        var minimumWidth = (int)Math.Round(72.0 * dpi / 96);
        foreach (var box in new[] { _dwell, _tail, _debounce, _settle, _watch, _busyLimit })
        {
            var widest = 0;
            foreach (var item in box.Items)
            {
                var measured = TextRenderer.MeasureText(item?.ToString() ?? "", box.Font, Size.Empty,
                                                         TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
                widest = Math.Max(widest, measured.Width);
            }
            var width = Math.Max(minimumWidth, widest + scroll + inset);
            box.Width = width;
            // The list is widened to the caption above when that caption is wider, then the field
            // follows it.
            box.DropDownWidth = Math.Max(width, LabelWidth(box));
            box.Width = box.DropDownWidth; // Sonst ist das ausgeklappte Feld breiter als seine Leiste.
            var metrics = TextRenderer.MeasureText("Ag", box.Font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
            // Height is at least the measured "Ag" height plus 8, or the combo's preferred height
            // if larger.
            box.Height = Math.Max(box.PreferredSize.Height, metrics.Height + 8);
        }
    }

    private void FitActionButtons()
    {
        _info.AutoSize = true;
        _info.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        // Minimum sizes are set again after each language change so short captions do not shrink
        // the buttons.
        _info.MinimumSize = new Size(72, 28);
        _run.AutoSize = true;
        _run.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _run.MinimumSize = new Size(120, 40);
    }

    private void FitLanguageCombo()
    {
        var dpi = DeviceDpi > 0 ? DeviceDpi : 96;
        var scroll = SystemInformation.VerticalScrollBarWidth;
        var textWidth = 0;
        foreach (var text in _languageBox.Items)
        {
            var measured = TextRenderer.MeasureText(text?.ToString() ?? "", _languageBox.Font, Size.Empty,
                                                    TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
            textWidth = Math.Max(textWidth, measured.Width);
        }
        // Widest language name plus scrollbar plus max(16, dpi/6), which is 16 px at 96 dpi; the
        // open list uses the same width.
        var width = textWidth + scroll + Math.Max(16, dpi / 6);
        _languageBox.Width = width; _languageBox.DropDownWidth = width;
    }

    private static int LabelWidth(ComboBox box)
    {
        // A combo not yet placed in a panel contributes no caption width.
        if (box.Parent is null) return 0;
        var width = 0;
        foreach (Control control in box.Parent.Controls)
            if (control is Label label)
            {
                var measured = TextRenderer.MeasureText(label.Text, label.Font, Size.Empty,
                                                        TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
                // Each sibling label adds 8 px to its measured width; the widest wins.
                width = Math.Max(width, measured.Width + 8);
            }
        return width;
    }

    private static Control Labeled(string name, string caption, Control child)
    {
        var panel = new FlowLayoutPanel
        {
            AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false,
            Margin = new Padding(0, 0, 12, 0)
        };
        panel.Controls.Add(new Label { Name = name, Text = caption, AutoSize = true });
        panel.Controls.Add(child);
        return panel;
    }

    private static Button Big(string text) => new()
    {
        Text = text, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
        MinimumSize = new Size(90, 32), Font = new Font("Segoe UI", 12, FontStyle.Bold),
        Margin = new Padding(0, 4, 4, 4)
    };

    private void NameControls()
    {
        _sat.Name = "sat";
        _menu41.Name = "menu41";
        _ports.Name = "ports"; _bauds.Name = "bauds";
        // On leaving a frequency combo the push runs first (subscribed first), then the refit from
        // OnFrequencyEdited further below.
        _vhf.Leave += (_, _) => PushLiveParameters();
        _uhf.Leave += (_, _) => PushLiveParameters();
        // Picking a remembered frequency from the list is pushed at once, without waiting for
        // focus to leave.
        _vhf.SelectionChangeCommitted += (_, _) => PushLiveParameters();
        _uhf.SelectionChangeCommitted += (_, _) => PushLiveParameters();
        // Names are the lookup keys for AttachTips and SetCaption.
        _vhf.Name = "vhf"; _uhf.Name = "uhf";
        _dwell.Name = "dwell"; _tail.Name = "tail";
        _debounce.Name = "debounce"; _settle.Name = "settle"; _watch.Name = "watch"; _busyLimit.Name = "busy";
        _xrptHint.Name = "xrptHint";
        _run.Name = "run"; _info.Name = "info";
        _link.Name = "link"; _direction.Name = "direction";
        _faultLamp.Name = "faultLamp";
        _vhf.Leave += (_, _) => OnFrequencyEdited();
        _uhf.Leave += (_, _) => OnFrequencyEdited();
    }

    private void OnFrequencyEdited()
    {
        // Widths follow the new text; the window is refitted only after loading.
        FitFrequencyCombos();
        if (_ready) FitToContent();
    }

    private void AttachTips()
    {
        // The previous ToolTip is disposed and replaced, so tips follow the current language.
        _tips?.Dispose();
        var tips = new ToolTip
        {
            AutoPopDelay = 20000, InitialDelay = 400, ReshowDelay = 200, ShowAlways = true
        };
        _tips = tips;
        var map = new Dictionary<string, Control>(StringComparer.Ordinal);
        IndexControls(this, map);
        // Each tooltip key must match a control Name; unmatched keys are traced and skipped.
        foreach (var (name, text) in UiTips.For(_ui))
        {
            if (!map.TryGetValue(name, out var control))
            {
                Trace.TraceWarning("Tooltip ohne Steuerelement: " + name);
                continue;
            }
            tips.SetToolTip(control, text);
            // Lamp and DirectionReadout also set the tip on their inner controls.
            if (control is Lamp lamp) lamp.ApplyTip(tips, text);      // Tipp auch ueber den Inhalt, nicht nur den Rand.
            else if (control is DirectionReadout readout) readout.ApplyTip(tips, text);
        }
        // Only named controls are in the map, so an unnamed control is never reported as lacking a
        // tip.
        var interactive = new[] { typeof(Label), typeof(Button), typeof(CheckBox), typeof(ComboBox), typeof(TextBox), typeof(Lamp) };
        foreach (var control in map.Values)
        {
            // Named controls directly inside a Lamp are skipped; the Lamp's ApplyTip covers them.
            if (control.Parent is Lamp) continue;
            if (interactive.Any(type => type.IsInstanceOfType(control))
                && string.IsNullOrEmpty(tips.GetToolTip(control)))
                Trace.TraceWarning("Ohne Tooltip: " + control.Name);
        }
    }

    private static void IndexControls(Control root, Dictionary<string, Control> map)
    {
        // Depth-first walk; a later control with the same Name replaces the earlier entry.
        if (!string.IsNullOrEmpty(root.Name)) map[root.Name] = root;
        foreach (Control child in root.Controls) IndexControls(child, map);
    }

    private void LoadWindowIcon()
    {
        // If the embedded icon resource is missing, the default form icon stays.
        using var stream = Assembly.GetExecutingAssembly()
            .GetManifestResourceStream("Ft847Kreuzband.ico");
        if (stream is null) return;
        // The copied bytes stay in the field for the form's lifetime, since the Icon is built from
        // this stream.
        _iconStream = new MemoryStream();
        stream.CopyTo(_iconStream);
        _iconStream.Position = 0;
        Icon = new Icon(_iconStream); // Symbolstream bleibt eigener Besitz.
    }

    private sealed class QuietCombo : ComboBox
    {
        /// <summary>
        /// Quiet mode lasts until ReleaseHighlight; while it is on, focus and text changes are
        /// followed by a caret reset.
        /// </summary>
        private bool _quiet = true; // Startfokus zeigt lesenden Anfang, keine Markierung.
        public void ReleaseHighlight() => _quiet = false;
        public void KeepCaretAtEnd()
        {
            // After ReleaseHighlight this is a no-op, leaving the operator's own selection alone.
            if (!_quiet) return;
            SelectionStart = Text.Length; SelectionLength = 0; // Anfang: unmarkiert + Cursor Ende.
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Queued so the reset runs after the control's own initial text and selection
            // handling.
            BeginInvoke(new Action(KeepCaretAtEnd)); // Verspätetes Edit-Text nullt erst nachher.
        }
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (_quiet) BeginInvoke(new Action(KeepCaretAtEnd));
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Only with a handle, because BeginInvoke needs one.
            if (_quiet && IsHandleCreated) BeginInvoke(new Action(KeepCaretAtEnd));
        }
    }

    private sealed class DirectionReadout : FlowLayoutPanel
    {
        /// <summary>
        /// Same colour as the form background, so an idle readout blends in.
        /// </summary>
        private static readonly Color Plain = Color.FromArgb(244, 246, 248);
        private readonly Label _receive = new()
        {
            AutoSize = true, Margin = new Padding(0, 2, 8, 0), Padding = new Padding(4, 1, 4, 1)
        };
        private readonly Label _transmit = new()
        {
            AutoSize = true, Margin = new Padding(0, 2, 0, 0), Padding = new Padding(4, 1, 4, 1)
        };

        public DirectionReadout()
        {
            AutoSize = true; WrapContents = false;
            Margin = new Padding(0, 2, 12, 0);
            BackColor = Plain;
            Controls.Add(_receive); Controls.Add(_transmit);
            // Starts with placeholder dashes and no highlight until PaintLamps supplies real
            // parts.
            Show("RX: —", "TX: —", repeating: false);
        }

        public void Show(string receive, string transmit, bool repeating)
        {
            _receive.Text = receive; _transmit.Text = transmit;
            // Repeating shows receive in blue and transmit in red, both with white text; otherwise
            // both return to the plain style.
            if (repeating)
            {
                _receive.BackColor = Color.FromArgb(0, 114, 198);
                _receive.ForeColor = Color.White;
                _transmit.BackColor = Color.FromArgb(192, 32, 32);
                _transmit.ForeColor = Color.White;
            }
            else
            {
                _receive.BackColor = Plain;
                _receive.ForeColor = SystemColors.ControlText;
                _transmit.BackColor = Plain;
                _transmit.ForeColor = SystemColors.ControlText;
            }
        }

        public void ApplyTip(ToolTip tips, string text)
        {
            // The tip goes on the panel and both labels, so it shows anywhere over the readout.
            tips.SetToolTip(this, text);
            tips.SetToolTip(_receive, text);
            tips.SetToolTip(_transmit, text);
        }
    }

    private sealed class Lamp : FlowLayoutPanel
    {
        private readonly Label _caption;
        private readonly Panel _dot = new()
        {
            Width = 16, Height = 16, Margin = new Padding(0, 6, 6, 0)
        };

        public Lamp(string caption)
        {
            AutoSize = true; WrapContents = false;
            Margin = new Padding(0, 0, 8, 0);
            _caption = new Label { Text = caption, AutoSize = true, Padding = new Padding(0, 4, 0, 0) };
            Controls.Add(_dot); Controls.Add(_caption);
            // Every lamp starts off; the silver colour is not visible while off.
            Set(caption, on: false, Color.Silver);
        }

        public void Set(bool on, Color color) => Set(_caption.Text, on, color);
        public void Set(string caption, bool on, Color color)
        {
            _caption.Text = caption;
            // When off, the dot is the fixed grey whatever colour is passed.
            _dot.BackColor = on ? color : Color.FromArgb(210, 214, 220);
        }

        public void ApplyTip(ToolTip tips, string text)
        {
            // The tip is set on the panel, dot and caption so hovering any part shows it.
            tips.SetToolTip(this, text);
            tips.SetToolTip(_dot, text);
            tips.SetToolTip(_caption, text);
        }
    }
}
