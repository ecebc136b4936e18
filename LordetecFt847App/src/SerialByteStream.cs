/*
 * Adapts a SerialPort to the IByteStream interface used by the CAT protocol code, accepting only
 * requests for 8 data bits, no parity, two stop bits and no handshake.
 */
using System.IO.Ports;
using Lordetec.Ft847.IO;
using Lordetec.Ft847.Protocol;

namespace Lordetec.Ft847.App;

public sealed class SerialByteStream : IByteStream
{
    private readonly SerialPort _port;

    public SerialByteStream(LineOpenRequest request)
    {
        // The port is always built as 8N2 without flow control, so any request asking for
        // different framing is rejected here instead of being opened with settings other than
        // requested.
        if (request.DataBits != CatLineSettings.DataBits || request.Parity != CatLineSettings.Parity
            || request.StopBits != CatLineSettings.StopBits || request.Handshake != CatLineSettings.Handshake)
        {
            throw new InvalidOperationException("Die Leitung ist nicht 8N2 ohne Flusskontrolle.");
        }
        _port = new SerialPort(request.PortName, request.Baud, Parity.None, 8, StopBits.Two)
        {
            Handshake = Handshake.None,
            DtrEnable = request.Dtr,
            RtsEnable = request.Rts,
            ReadTimeout = CatLineSettings.MaxInterByteGapMs,
            WriteTimeout = 2000,
        };
    }

    public string Name => _port.PortName;
    public bool IsOpen => _port.IsOpen;
    public int BytesAvailable => _port.IsOpen ? _port.BytesToRead : 0;

    public void Open()
    {
        _port.Open();
    }

    public void Write(ReadOnlySpan<byte> data)
    {
        var bytes = data.ToArray();
        _port.Write(bytes, 0, bytes.Length);
    }

    public int Read(Span<byte> buffer, TimeSpan wait, IClock clock)
    {
        // Each read sets the port timeout from the caller's wait, clamped to 1 to 10000 ms; for
        // example, a 0.2 ms wait becomes 1 ms and a 30 s wait becomes 10000 ms.
        _port.ReadTimeout = (int)Math.Clamp(wait.TotalMilliseconds, 1.0, 10000.0);
        var temporary = new byte[buffer.Length];
        try
        {
            var count = _port.Read(temporary, 0, temporary.Length);
            temporary.AsSpan(0, count).CopyTo(buffer);
            return count;
        }
        catch (TimeoutException)
        {
            // A timeout is reported as zero bytes read, not as an error.
            return 0;
        }
    }

    public void Dispose()
    {
        // An IOException while closing is swallowed so that the port is still disposed.
        try
        {
            if (_port.IsOpen)
            {
                _port.Close();
            }
        }
        catch (IOException)
        {
        }
        _port.Dispose();
    }
}
