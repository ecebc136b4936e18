using System;
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;
using Lordetec.Ft847.Simulation;

namespace Lordetec.Ft847.Safety;

// The timed direction change. The documented rule: TX frequency first, RX
// frequency second, one settling interval, then re-observe. This component does
// not decide WHEN to switch - the state machine decides that - so the order of
// bytes on the wire stays auditable in one place.
public sealed class ExperimentalPlanExecutor
{
    public SwapExecutionResult Execute(
        ICrossbandEndpoint radio,
        ListenDirection target,
        RadioFrequency frequencyA,
        RadioFrequency frequencyB,
        LinkObservation status,
        Func<bool> stopRequested)
    {
        // A status that is not proven idle ends the swap before any byte is sent, and it is
        // reported as a halt with nothing sent.
        if (!status.IsKnownIdle)
            return Halt("Status ist nicht nachweislich frei. Keine Frequenzbytes.", false);
        if (stopRequested()) return Halt("Stopp vor dem Wechsel.", false);

        // A fresh poll just before the first frequency byte. A link fault goes up to the caller,
        // which disarms.
        LinkObservation now = radio.PollStatus();
        // Busy or stopped at this point counts as held, not as a failure: nothing was sent and the
        // caller keeps waiting.
        if (!now.IsKnownIdle || stopRequested())
        {
            return new SwapExecutionResult
            {
                Completed = false, SatelliteReenabled = true, MutatingCommandsSent = false,
                Held = true, LastStatus = now,
                Reason = "Unmittelbar vor dem Frequenzbefehl nicht mehr frei. Keine Frequenzbytes.",
            };
        }

        // The target decides which frequency is received and which is transmitted. For ReceiveOnA,
        // B is sent first and then A.
        RadioFrequency receive = target == ListenDirection.ReceiveOnA ? frequencyA : frequencyB;
        RadioFrequency transmit = target == ListenDirection.ReceiveOnA ? frequencyB : frequencyA;

        radio.ApplyCommand(CatFrame.SetFrequency(transmit.Hertz, CatOpcode.SetSatTxFrequency));
        // A stop here leaves only the first frequency changed, so the halt reports that commands
        // were sent.
        if (stopRequested()) return Halt("Stopp nach der TX-Frequenz. Die RX-Frequenz entfällt.", true);
        radio.ApplyCommand(CatFrame.SetFrequency(receive.Hertz, CatOpcode.SetSatRxFrequency));

        radio.Settle();

        // After settling, the radio must read back as a crossband pair, otherwise the run halts.
        CrossbandDanger.Report check = CrossbandDanger.Evaluate(radio.Rx, radio.Tx, true, true, false, radio.Profile);
        if (!check.IsCrossbandPair)
            return Halt(check.Explanation, true);

        LinkObservation after = radio.PollStatus();
        return new SwapExecutionResult
        {
            Completed = true, SatelliteReenabled = true, MutatingCommandsSent = true,
            LandedBusy = !after.IsKnownIdle, LastStatus = after,
            Reason = after.IsKnownIdle
                ? "Richtung kommandiert. Danach E7 frei. Kein SAT EIN, kein Modusbefehl."
                : "Richtung kommandiert und danach belegt. Richtung wird gehalten.",
        };
    }

    /// <summary>
    /// A halt is never Held, so the state machine disarms on it instead of waiting.
    /// </summary>
    private static SwapExecutionResult Halt(string reason, bool mutating) => new()
    {
        Completed = false, SatelliteReenabled = false, MutatingCommandsSent = mutating, Reason = reason,
    };
}
