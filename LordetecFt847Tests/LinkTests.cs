using System.Reflection;
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Safety;

namespace Lordetec.Ft847.Tests;

/// <summary>The link: read-only session, transport, gate, endpoint reads and the frame log.</summary>
public class LinkTests
{
    [Fact]
    public void Session_reads_only_after_cat_on_and_decodes_status_and_frequencies()
    {
        var rig = new Rig();
        Assert.Throws<InvalidOperationException>(() => rig.Session.ReadRxStatus());
        Assert.Empty(rig.Stream.Written);

        rig.Session.EnableCat(true);
        rig.Stream.Busy = true;
        var status = rig.Session.ReadRxAndTx();
        rig.Stream.Scripted.Enqueue([0x43, 0x21, 0x00, 0x00, 0x7E]);
        var unknown = rig.Session.ReadSatRxFrequency();
        var main = rig.Session.ReadMainFrequency();
        rig.Session.ReadSatTxFrequency();

        Assert.Equal((TriState.Yes, TriState.No), (status.Busy, status.Transmitting));
        Assert.Equal((432_100_000L, RadioMode.Unknown, false), (unknown.Hertz, unknown.Mode, unknown.ModeKnown));
        Assert.Equal((145_325_000L, RadioMode.Fm, true), (main.Hertz, main.Mode, main.ModeKnown));
        Assert.Equal(new byte[] { 0x00, 0xE7, 0xF7, 0x13, 0x03, 0x23 }, rig.Stream.Opcodes);
    }

    [Fact]
    public void Session_faults_on_an_answer_that_is_no_bcd_and_cat_off_needs_its_own_confirmation()
    {
        var rig = new Rig();
        rig.Session.EnableCat(true);
        Assert.Throws<InvalidOperationException>(() => rig.Session.DisableCat(false));

        rig.Stream.Scripted.Enqueue([0x1A, 0x53, 0x25, 0x00, 0x08]);
        Assert.Throws<CatLinkException>(() => rig.Session.ReadMainFrequency());

        Assert.True(rig.Session.IsFaulted);
        Assert.Throws<CatLinkException>(() => rig.Session.ReadRxStatus());
        Assert.Throws<CatLinkException>(() => rig.Session.DisableCat(true));
        Assert.Equal(new byte[] { 0x00, 0x03 }, rig.Stream.Opcodes);
    }

    public enum LineFault { Timeout, ShortRead, StaleBytes, BytesAfterCommand, TrailingBytes, WriteFailure }

    [Theory]
    [InlineData(LineFault.Timeout, 0xE7, "Zeitüberschreitung")]
    [InlineData(LineFault.ShortRead, 0x03, "Kurzlesen: 2 von 5 Byte")]
    [InlineData(LineFault.StaleBytes, 0xE7, "Veraltete Bytes")]
    [InlineData(LineFault.BytesAfterCommand, 0x00, "Unerwartete Bytes")]
    [InlineData(LineFault.TrailingBytes, 0xE7, "Nachlaufende Bytes")]
    [InlineData(LineFault.WriteFailure, 0xE7, "Schreiben fehlgeschlagen")]
    public void Transport_faults_once_and_for_good_keeping_the_first_reason(LineFault fault, byte opcode, string reason)
    {
        var rig = new Rig();
        switch (fault)
        {
            case LineFault.Timeout: rig.Stream.Silent = true; break;
            case LineFault.ShortRead: rig.Stream.Scripted.Enqueue([0x14, 0x53]); break;
            case LineFault.StaleBytes: rig.Stream.Arrive(0x80); break;
            case LineFault.BytesAfterCommand: rig.Stream.Scripted.Enqueue([0x55]); break;
            case LineFault.TrailingBytes: rig.Stream.Scripted.Enqueue([0x80, 0x80]); break;
            case LineFault.WriteFailure: rig.Stream.WriteFailure = new IOException("weg"); break;
        }
        var expected = opcode == 0x03 ? 5 : opcode == 0x00 ? 0 : 1;

        var first = Assert.Throws<CatLinkException>(() => rig.Transport.Transact(CatFrame.Fixed(opcode), expected));
        var written = rig.Stream.Written.Count;
        rig.Transport.DeclareFault("später");
        var later = Assert.Throws<CatLinkException>(() => rig.Transport.Transact(CatFrame.Fixed(0xF7), 1));

        Assert.Contains(reason, first.Message);
        Assert.True(rig.Transport.IsFaulted);
        Assert.Contains(reason, rig.Transport.FaultReason);
        Assert.Contains(reason, later.Message);
        Assert.Equal(written, rig.Stream.Written.Count);
    }

    [Fact]
    public void Transport_refuses_a_closed_opcode_without_faulting_and_short_timings()
    {
        var rig = new Rig();

        Assert.Throws<LiveCommandRejectedException>(() => rig.Transport.Transact(CatFrame.Fixed(0x4E), 0));

        Assert.False(rig.Transport.IsFaulted);
        Assert.Empty(rig.Stream.Written);
        var entry = rig.Log.Snapshot().Single();
        Assert.Equal((FrameDirection.NotSent, (byte?)0x4E), (entry.Direction, entry.Opcode));
        Assert.Equal(new byte[] { 0x80 }, rig.Transport.Transact(CatFrame.Fixed(0xE7), 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => new LiveCatTransport(rig.Stream, rig.Log,
            TimeSpan.FromMilliseconds(199), TimeSpan.FromMilliseconds(50), rig.Clock));
        Assert.Throws<ArgumentOutOfRangeException>(() => new LiveCatTransport(rig.Stream, rig.Log,
            TimeSpan.FromMilliseconds(200), TimeSpan.FromMilliseconds(49), rig.Clock));
    }

    [Theory]
    [InlineData("closed", new byte[0])]
    [InlineData("arm", new byte[] { 0x11, 0x17, 0x21, 0x27, 0x4E, 0x8E })]
    [InlineData("tune", new byte[] { 0x11, 0x21 })]
    [InlineData("satPulse", new byte[] { 0x4E })]
    [InlineData("shutdown", new byte[] { 0x88 })]
    [InlineData("normalReturn", new byte[] { 0x88, 0x8E })]
    public void Arm_gate_lets_through_what_its_state_allows_and_never_ptt_on(string state, byte[] allowed)
    {
        var gate = new ArmGate();
        gate.Arm();
        Action enter = state switch
        {
            "arm" => gate.Arm, "tune" => gate.BeginTune, "satPulse" => gate.BeginSatPulse,
            "shutdown" => gate.BeginShutdown, "normalReturn" => gate.BeginNormalReturn, _ => gate.Close
        };
        enter();

        byte[] gated = [0x08, 0x11, 0x17, 0x21, 0x27, 0x4E, 0x88, 0x8E];
        Assert.Equal(allowed, gated.Where(gate.Allows));
    }

    [Fact]
    public void Sat_pulse_closes_the_gate_even_when_a_send_fails()
    {
        var rig = new Rig();
        rig.Stream.Scripted.Enqueue([]);
        rig.Stream.Scripted.Enqueue([0x01]);

        Assert.Throws<CatLinkException>(() => SatPulse.Send(rig.Transport));

        Assert.Equal(new byte[] { 0x00, 0x4E }, rig.Stream.Opcodes);
        Assert.False(rig.Gate.SatPulse || rig.Gate.RepeaterRunning || rig.Gate.Allows(0x4E));
    }

    [Fact]
    public void Front_panel_return_on_a_faulted_link_sends_nothing_and_says_why()
    {
        var rig = new Rig();
        rig.Transport.DeclareFault("Kabel gezogen");

        FrontPanelReturn.Send(rig.Transport, rig.Log);

        Assert.Empty(rig.Stream.Written);
        Assert.Contains("Normalzustand nicht gesendet. Leitung schon verworfen: Kabel gezogen", rig.Log.Snapshot().Last().Meaning);
        Assert.False(rig.Gate.ReturningToNormal);
    }

    [Fact]
    public void Endpoint_frequency_read_sets_the_mode_of_its_side_and_faults_on_no_bcd()
    {
        var rig = new Rig();
        var endpoint = new LiveCrossbandEndpoint(rig.Transport, rig.Gate, rig.Log);
        RadioMode Mode(string field) => (RadioMode)typeof(LiveCrossbandEndpoint)
            .GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(endpoint)!;

        rig.Stream.Scripted.Enqueue([0x43, 0x33, 0x25, 0x00, 0x88]);
        var tx = endpoint.ReadFrequency(0x23);
        Assert.Equal((433_325_000L, RadioMode.FmNarrow), (tx.Hertz, Mode("_txMode")));
        Assert.Equal(RadioMode.Unknown, Mode("_rxMode"));
        endpoint.ReadFrequency(0x03);
        Assert.Equal(RadioMode.Fm, Mode("_rxMode"));

        rig.Stream.Scripted.Enqueue([0x14, 0x5F, 0x25, 0x00, 0x08]);
        Assert.Throws<CatLinkException>(() => endpoint.ReadFrequency(0x13));
        Assert.True(rig.Transport.IsFaulted);
    }

    [Fact]
    public void Frame_log_keeps_hex_opcode_and_tx_opcodes_by_source()
    {
        var log = new FrameLog();
        var changes = 0;
        log.Changed += () => changes++;

        log.Append(FrameSource.Scharf, FrameDirection.Tx, new byte[] { 0, 0, 0, 0, 0xE7 }, "RX-Status lesen");
        log.Append(FrameSource.Scharf, FrameDirection.Rx, new byte[] { 0x80 }, "Antwort");
        log.Append(FrameSource.Lesen, FrameDirection.Tx, new byte[] { 0, 0, 0, 0, 0x00 }, "CAT EIN");
        log.Append(FrameSource.Lesen, FrameDirection.Tx, new byte[] { 1, 2, 3 }, "kurz");
        log.Note(FrameSource.Local, "Hinweis");

        var entries = log.Snapshot();
        Assert.Equal(5, changes);
        Assert.Equal(("00 00 00 00 E7", (byte?)0xE7), (entries[0].Hex, entries[0].Opcode));
        Assert.Equal((byte?)0x80, entries[1].Opcode);
        Assert.Null(entries[3].Opcode);
        Assert.Equal(("", FrameDirection.NotSent), (entries[4].Hex, entries[4].Direction));
        Assert.Equal(new byte[] { 0xE7, 0x00 }, log.TxOpcodes());
        Assert.Equal(new byte[] { 0x00 }, log.TxOpcodes(FrameSource.Lesen));
    }
}
