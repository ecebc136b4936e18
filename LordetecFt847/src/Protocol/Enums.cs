/*
 * Radio modes keyed by mode-byte value, plus a three-state flag.
 */
namespace Lordetec.Ft847.Protocol;

public enum RadioMode
{
    Unknown = -1,
    Lsb = 0x00,
    Usb = 0x01,
    Cw = 0x02,
    CwReverse = 0x03,
    Am = 0x04,
    Fm = 0x08,
    /// <summary>
    /// Narrow variants add 0x80, e.g. 0x82 for Cw.
    /// </summary>
    CwNarrow = 0x82,
    CwReverseNarrow = 0x83,
    AmNarrow = 0x84,
    FmNarrow = 0x88
}

public enum TriState
{
    Unknown = 0,
    No = 1,
    Yes = 2
}
