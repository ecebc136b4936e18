using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.IO;

/// <summary>
/// Frequenz und Betriebsart aus einer fünf Byte langen Leseantwort.
/// </summary>
public readonly record struct FrequencyReading(long Hertz, byte ModeByte, RadioMode Mode, bool ModeKnown);
