/*
 * Drives the repeater state machine through a simulated rig: a scripted byte stream, a transport
 * and a manual clock. The tests advance the clock and call Tick until a condition holds, then
 * inspect the opcode of each frame the stream received. They cover the connect sequence and
 * channel swapping after debounce, hang and dwell. They also cover holding while busy, disarming
 * on the busy limit, the shut-down timer or a link fault, and the stop and release sequences. Gate
 * and crossband-danger rules that decide whether Start may run are checked too.
 */
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Safety;
using Lordetec.Ft847.Settings;
using Lordetec.Ft847.Simulation;

namespace Lordetec.Ft847.Tests;

/// <summary>The repeater behind Start, joined as MainForm.StartRepeater and RunLoop join it.</summary>
public class RepeaterTests
{
    [Fact]
    public void Connect_sends_cat_on_then_transmit_a_before_receive_b()
    {
        var rig = new Rig();
        ConnectTune.SendOnConnect(rig.Session, rig.Transport, Rig.Vhf, Rig.Uhf);

        // The opcodes follow the order in the test name. Frames 1 and 2 carry the VHF and then the
        // UHF frequency as BCD in their first four bytes.
        Assert.Equal(new byte[] { 0x00, 0x21, 0x11 }, rig.Stream.Opcodes);
        Assert.Equal(FrequencyBcd.Encode(Rig.Vhf.Hertz), rig.Stream.Written[1].Take(4));
        Assert.Equal(FrequencyBcd.Encode(Rig.Uhf.Hertz), rig.Stream.Written[2].Take(4));
        Assert.Equal(("RX: UHF", "TX: VHF"), RepeaterLamps.DirectionParts(true, ConnectTune.InitialDirection));
    }

    [Fact]
    public void Quiet_channel_swaps_after_debounce_hang_and_dwell()
    {
        var rig = new Rig().Started();

        // TickUntil returns the simulated time that elapsed. The window of 3000 to 3800 ms allows
        // the settle time plus some tick granularity.
        var waited = rig.TickUntil(() => rig.FrequencySent, TimeSpan.FromSeconds(10));

        Assert.InRange(waited, TimeSpan.FromMilliseconds(3000), TimeSpan.FromMilliseconds(3800));
        // Byte 4 of a frame holds its opcode. Keeping only the two frequency opcodes shows that
        // the swap sends 0x21 carrying VHF before 0x11.
        var frequencies = rig.Stream.Written.Where(frame => frame[4] is 0x11 or 0x21).ToArray();
        Assert.Equal(new byte[] { 0x21, 0x11 }, frequencies.Select(frame => frame[4]));
        Assert.Equal(FrequencyBcd.Encode(Rig.Vhf.Hertz), frequencies[0].Take(4));
        Assert.True(rig.Machine.Armed);
        Assert.Equal(("RX: UHF", "TX: VHF"),
            RepeaterLamps.DirectionParts(rig.Machine.FrequenciesCommanded, rig.Machine.Direction));
    }

    [Fact]
    public void Busy_channel_holds_without_frequency_bytes()
    {
        var rig = new Rig().Started();
        rig.Stream.Busy = true;

        // The condition is never true, so a full 30 s of busy status is simulated. This stays
        // below the default busy limit, because the machine must still be armed.
        rig.TickUntil(() => false, TimeSpan.FromSeconds(30));

        Assert.True(rig.Machine.Armed);
        Assert.False(rig.FrequencySent);
        Assert.StartsWith("Hält: belegt.", rig.Machine.Phase);
    }

    [Fact]
    public void Busy_longer_than_the_limit_disarms_with_ptt_off_and_a_fault()
    {
        var rig = new Rig().Started();
        rig.Stream.Busy = true;

        // Continuous busy status must trip the busy limit within 90 s. The final frame is 0x88,
        // the same single opcode that Stop sends.
        rig.TickUntil(() => !rig.Machine.Armed, TimeSpan.FromSeconds(90));

        Assert.False(rig.Machine.Armed);
        Assert.NotNull(rig.Machine.Fault);
        Assert.Equal(0x88, rig.Stream.Opcodes.Last());
        Assert.False(rig.FrequencySent);
    }

    [Fact]
    public void Shut_down_after_ends_a_quiet_run_with_ptt_off_and_a_fault_once_the_time_has_passed()
    {
        var rig = new Rig().Started(supervisoryMinutes: 1);

        var waited = rig.TickUntil(() => !rig.Machine.Armed, TimeSpan.FromMinutes(2));

        // With a one-minute limit, the disarm must land within 200 ms of the minute mark. By then
        // at least one swap has already sent frequencies.
        Assert.InRange(waited, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1) + TimeSpan.FromMilliseconds(200));
        Assert.True(rig.FrequencySent);
        Assert.StartsWith("Abschalten nach ist um.", rig.Machine.Fault);
        Assert.Equal(0x88, rig.Stream.Opcodes.Last());
    }

    [Fact]
    public void Stop_sends_ptt_off_only()
    {
        var rig = new Rig().Started();
        rig.Machine.Stop();

        // Stop writes exactly one frame, sets no fault and sends no frequency or status polls.
        Assert.Equal(new byte[] { 0x88 }, rig.Stream.Opcodes);
        Assert.False(rig.Machine.Armed);
        Assert.Null(rig.Machine.Fault);
    }

    [Fact]
    public void End_local_sends_nothing_and_the_release_sends_ptt_sat_and_cat_off()
    {
        var rig = new Rig().Started();
        // EndLocal only disarms. The bytes that release the radio come from PortRelease.Send
        // afterwards, as 0x88, 0x8E, 0x80.
        rig.Machine.EndLocal();
        Assert.Empty(rig.Stream.Written);

        PortRelease.Send(rig.Transport, rig.Log);

        Assert.Equal(new byte[] { 0x88, 0x8E, 0x80 }, rig.Stream.Opcodes);
    }

    [Fact]
    public void Apply_live_takes_new_timings_from_the_next_tick_and_ignores_a_rejected_pair()
    {
        var rejected = new Rig().Started();
        rejected.TickUntil(() => false, TimeSpan.FromSeconds(1));
        // 145 325 000 and 144 800 000 share the 2 m band, so this pair is refused and the old
        // timings and frequencies keep running. No swap happens in the next 400 ms.
        rejected.Machine.ApplyLive(Rig.Vhf, new RadioFrequency(144_800_000), TimeSpan.FromMilliseconds(100),
            TimeSpan.Zero, TimeSpan.FromMilliseconds(500), TimeSpan.Zero, TimeSpan.FromSeconds(60), TimeSpan.Zero);
        rejected.TickUntil(() => false, TimeSpan.FromMilliseconds(400));
        Assert.False(rejected.FrequencySent);

        var applied = new Rig().Started();
        applied.TickUntil(() => false, TimeSpan.FromSeconds(1));
        applied.Machine.ApplyLive(Rig.Vhf, Rig.Uhf, TimeSpan.FromMilliseconds(100),
            TimeSpan.Zero, TimeSpan.FromMilliseconds(500), TimeSpan.Zero, TimeSpan.FromSeconds(60), TimeSpan.Zero);
        // ApplyLive itself writes nothing. With the shorter timings, the next tick 200 ms later
        // sends the frequencies.
        Assert.False(applied.FrequencySent);
        applied.Clock.Advance(TimeSpan.FromMilliseconds(200));
        applied.Machine.Tick();
        Assert.True(applied.FrequencySent);
    }

    [Fact]
    public void A_link_fault_mid_run_disarms()
    {
        var rig = new Rig().Started();
        rig.TickUntil(() => false, TimeSpan.FromSeconds(1));
        // The stream stops answering, and Written is cleared so that only this tick's frames are
        // seen. The unanswered status poll 0xE7 is the only frame, and the transport's fault
        // reason becomes the machine's fault.
        rig.Stream.Silent = true;
        rig.Stream.Written.Clear();

        rig.Clock.Advance(TimeSpan.FromMilliseconds(200));
        rig.Machine.Tick();

        Assert.False(rig.Machine.Armed);
        Assert.True(rig.Transport.IsFaulted);
        Assert.Equal(rig.Transport.FaultReason, rig.Machine.Fault);
        Assert.Equal(new byte[] { 0xE7 }, rig.Stream.Opcodes);
    }

    [Fact]
    public void Ptt_on_never_reaches_the_stream()
    {
        var rig = new Rig().Started();
        rig.TickUntil(() => rig.FrequencySent, TimeSpan.FromSeconds(10));
        rig.Stream.Busy = true;
        rig.TickUntil(() => !rig.Machine.Armed, TimeSpan.FromSeconds(90));

        // Building a frame for opcode 0x08 throws. After a full run through a swap and a busy
        // disarm, the stream has never received that opcode.
        Assert.Throws<InvalidOperationException>(() => CatFrame.Fixed(0x08));
        Assert.DoesNotContain((byte)0x08, rig.Stream.Opcodes);
    }

    [Theory]
    [InlineData(145_325_000, 433_325_000, true)]
    [InlineData(145_325_000, 144_800_000, false)]
    [InlineData(145_325_000, 50_000_000, false)]
    public void Crossband_pair_needs_two_known_different_bands(long rx, long tx, bool pair)
    {
        // The three flags are SAT, menu 41 and squelch open, in the order the danger text lists
        // them. With the last flag false, no dangerous state is named, whether the pair is valid
        // or not.
        var report = CrossbandDanger.Evaluate(new RadioFrequency(rx), new RadioFrequency(tx), true, true, false, BandProfile.Europa);

        Assert.Equal(pair, report.IsCrossbandPair);
        Assert.StartsWith(pair ? "Kreuzbandpaar" : "Kein Kreuzbandpaar", report.Explanation);
        Assert.DoesNotContain("Gefährlich", report.Explanation);
    }

    [Fact]
    public void Crossband_danger_names_the_dangerous_state()
    {
        var report = CrossbandDanger.Evaluate(new RadioFrequency(145_325_000), new RadioFrequency(145_500_000),
            true, true, true, BandProfile.Europa);

        Assert.Contains("Gefährlicher Zustand: SAT an, Menü 41 an, Rauschsperre offen, kein Kreuzbandpaar", report.Explanation);
    }

    /// <summary>
    /// Controls are released only when both SAT and menu 41 are confirmed. An armed repeater must
    /// stop as soon as either confirmation is withdrawn, and never otherwise.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, false)]
    [InlineData(true, false, false, false)]
    [InlineData(false, true, false, false)]
    [InlineData(true, true, true, false)]
    [InlineData(true, false, true, true)]
    [InlineData(true, true, false, false)]
    public void Operation_gate_needs_both_confirmations(bool sat, bool menu41, bool armed, bool stops)
    {
        var ready = OperationGate.AllowsControls(sat, menu41);

        Assert.Equal(sat && menu41, ready);
        Assert.Equal(!ready, OperationGate.BlocksConnect(sat, menu41));
        Assert.Equal(stops, OperationGate.StopBecauseReleased(ready, armed));
        Assert.Equal(UiPhrases.Get(UiLanguage.French, "connectQuestion"), OperationGate.ConnectQuestion(UiLanguage.French));
    }
}
