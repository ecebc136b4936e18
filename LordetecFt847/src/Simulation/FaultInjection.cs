/*
 * Fault kinds for simulation, from None through timeout, short read, stale byte and lost port.
 */
namespace Lordetec.Ft847.Simulation;

public enum FaultInjection
{
    None,
    Timeout,
    ShortRead,
    StaleByte,
    PortLost
}
