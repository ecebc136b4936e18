/*
 * Outcome of a validation: an accepted flag plus a message; Reject sets Accepted to false.
 */
namespace Lordetec.Ft847.Protocol;

public readonly record struct ValidationResult(bool Accepted, string Message)
{
    public static ValidationResult Reject(string message) => new(false, message);
}
