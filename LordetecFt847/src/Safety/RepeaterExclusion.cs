/*
 * Defines an exception for blocked repeater operations and an immutable result of a swap attempt,
 * recording completion, SAT re-enable, whether mutating commands went out, a reason, and the last
 * status.
 */
using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.Safety;

public sealed class RepeaterOperationBlockedException : InvalidOperationException
{
    public RepeaterOperationBlockedException(string message)
        : base(message)
    {
    }
}

public sealed class SwapExecutionResult
{
    public required bool Completed { get; init; }
    public required bool SatelliteReenabled { get; init; }
    public required bool MutatingCommandsSent { get; init; }
    public required string Reason { get; init; }
    public bool Held { get; init; }
    public bool LandedBusy { get; init; }
    public LinkObservation? LastStatus { get; init; }
}
