using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.IO;

/// <summary>
/// Die Boundary vor dem Draht. Sie entscheidet nur darüber, ob ein Opcode jetzt
/// gesendet werden darf.
/// </summary>
public sealed class ArmGate
{
    /// <summary>
    /// At most one of these flags is true. Arm and each Begin method clear the others, and Close
    /// clears all of them.
    /// </summary>
    public bool RepeaterRunning { get; private set; }
    public bool Shutdown { get; private set; }
    public bool ReturningToNormal { get; private set; }
    public bool Tuning { get; private set; }
    public bool SatPulse { get; private set; }

    public void Arm()
    {
        Shutdown = false;
        ReturningToNormal = false;
        Tuning = false;
        SatPulse = false;
        RepeaterRunning = true;
    }

    public void BeginTune()
    {
        RepeaterRunning = false;
        Shutdown = false;
        ReturningToNormal = false;
        SatPulse = false;
        Tuning = true;
    }

    public void BeginSatPulse()
    {
        RepeaterRunning = false;
        Shutdown = false;
        ReturningToNormal = false;
        Tuning = false;
        SatPulse = true;
    }

    public void BeginShutdown()
    {
        // Abschalten verdrängt den Betrieb, damit der Rückweg offenbleibt, ohne
        // dass eine Notbahn den nächsten Sendestart freigibt.
        RepeaterRunning = false;
        Tuning = false;
        SatPulse = false;
        Shutdown = true;
        ReturningToNormal = false;
    }

    public void BeginNormalReturn()
    {
        RepeaterRunning = false;
        Tuning = false;
        SatPulse = false;
        Shutdown = false;
        ReturningToNormal = true;
    }

    /// <summary>Gate am Ende einer Sitzung zuziehen. Kein Offen-bei-Beendigung.</summary>
    public void Close()
    {
        RepeaterRunning = false;
        Shutdown = false;
        ReturningToNormal = false;
        Tuning = false;
        SatPulse = false;
    }

    /// <summary>
    /// Darf ein Befehl dieses Opcodes jetzt gesendet werden? Allowlist-Mathematik, keine Schalter.
    /// </summary>
    public bool Allows(byte opcode)
    {
        if (opcode == CatOpcode.PttOn)
        {
            // This is checked before any state, so no state, not even a running repeater, can
            // permit this opcode.
            return false;
        }

        // Shutdown permits only 0x88. SAT on, frequency and mode sets stay blocked.
        if (Shutdown && opcode == CatOpcode.PttOff)
        {
            return true;
        }

        if (ReturningToNormal && opcode is CatOpcode.PttOff or CatOpcode.SatelliteOff)
        {
            return true;
        }

        // Tuning permits only the two frequency sets. Mode sets and SAT changes stay blocked.
        if (Tuning && opcode is CatOpcode.SetSatRxFrequency or CatOpcode.SetSatTxFrequency)
        {
            return true;
        }

        if (SatPulse && opcode == CatOpcode.SatelliteOn)
        {
            return true;
        }

        // While running, 0x88 is not on this list. It passes only in shutdown or normal return.
        return RepeaterRunning && opcode switch
        {
            CatOpcode.SetSatRxFrequency or CatOpcode.SetSatRxMode or
            CatOpcode.SetSatTxFrequency or CatOpcode.SetSatTxMode or
            CatOpcode.SatelliteOn or CatOpcode.SatelliteOff => true,
            _ => false
        };
    }
}
