/*
 * Declares what a crossband radio endpoint must offer: a band profile, satellite and transmit
 * flags, receive and transmit frequencies, timing setup, status polling, applying CAT frames,
 * frequency reads, settling and a shutdown.
 */
using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.IO;

public interface ICrossbandEndpoint
{
    BandProfile Profile { get; set; }

    bool SatelliteOn { get; }

    bool DangerousIntermediate { get; }

    bool HiddenTransmit { get; }

    RadioFrequency Rx { get; }

    RadioFrequency Tx { get; }

    bool FmPrepared { get; set; }

    void ConfigureTiming(IClock clock, TimeSpan settle);

    void LoadInitial(RadioFrequency rx, RadioFrequency tx);

    void OnSessionArmed();

    LinkObservation PollStatus();

    void ApplyCommand(CatFrame frame);

    FrequencyReading ReadFrequency(byte opcode);

    void Settle();

    void BestEffortShutdown();
}
