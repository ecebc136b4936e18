namespace Lordetec.Ft847.Protocol;

// Exactly what a connect attempt asks the serial port for.
//
// PortSelection.RequireExplicit fills in 8 data bits, no parity, two stop bits
// and no handshake.
//
// Deliberately does NOT carry a baud-rate try list: no automatic blank baud
// change; change baud only when the user enters a new rate. A request holds
// one explicit rate, set once when the user confirms it.
public readonly record struct LineOpenRequest(
    string PortName,
    int Baud,
    bool Dtr,
    bool Rts,
    int DataBits,
    string Parity,
    int StopBits,
    string Handshake);
