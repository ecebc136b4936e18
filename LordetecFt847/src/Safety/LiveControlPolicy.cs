/*
 * Compile-time switches that keep auto-connect, auto-arm and PTT-on off.
 */
namespace Lordetec.Ft847.Safety;

public static class LiveControlPolicy
{
    public const bool AutoConnect = false;
    public const bool AutoArm = false;
    public const bool SendsPttOn = false;
}
