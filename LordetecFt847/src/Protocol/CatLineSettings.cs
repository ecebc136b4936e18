/*
 * Defines band identifiers and the fixed serial framing, line-control defaults and millisecond gap
 * limits for the CAT port.
 */
namespace Lordetec.Ft847.Protocol;

public enum BandId
{
    None = 0,
    TwoMeters,
    SeventyCentimeters
}

public static class CatLineSettings
{
    public const int DataBits = 8;
    public const string Parity = "None";
    public const int StopBits = 2;
    public const string Handshake = "None";
    public const bool DefaultDtr = false;
    public const bool DefaultRts = false;
    public const int MaxInterByteGapMs = 200;
    public const int MinimumPostCommandGapMs = 50;
}
