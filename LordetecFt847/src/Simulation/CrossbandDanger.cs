using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.Simulation;

/// <summary>
/// Checks a commanded RX/TX pair: a crossband pair lies in two known, different bands of the
/// profile and is not the same hertz. Dangerous is SAT on, menu 41 on and the squelch open
/// without such a pair, the rule of <c>LiveCrossbandEndpoint.DangerousIntermediate</c>.
/// </summary>
public static class CrossbandDanger
{
    public readonly record struct Report(bool IsCrossbandPair, string Explanation);

    public static Report Evaluate(RadioFrequency rx, RadioFrequency tx, bool satelliteOn, bool menu41On,
        bool squelchOpen, BandProfile profile)
    {
        var rxBand = profile.Classify(rx);
        var txBand = profile.Classify(tx);
        var pair = rxBand != BandId.None && txBand != BandId.None && rxBand != txBand && rx.Hertz != tx.Hertz;
        var why = pair
            ? $"Kreuzbandpaar: RX {rx.FormatMhz()} ({Band(rxBand)}), TX {tx.FormatMhz()} ({Band(txBand)})."
            : rxBand == BandId.None || txBand == BandId.None
                ? $"Kein Kreuzbandpaar: RX {rx.FormatMhz()} oder TX {tx.FormatMhz()} liegt in keinem Band von {profile.Name}."
                : $"Kein Kreuzbandpaar: RX {rx.FormatMhz()} und TX {tx.FormatMhz()} liegen beide im {Band(rxBand)}.";
        if (satelliteOn && menu41On && squelchOpen && !pair)
        {
            why += " Gefährlicher Zustand: SAT an, Menü 41 an, Rauschsperre offen, kein Kreuzbandpaar.";
        }

        return new Report(pair, why);
    }

    private static string Band(BandId band) => band == BandId.TwoMeters ? "2-m-Band" : "70-cm-Band";
}
