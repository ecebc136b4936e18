namespace Lordetec.Ft847.IO;

public enum FrameDirection
{
    Tx,
    Rx,
    NotSent
}

public enum FrameSource
{
    Lesen,
    Simulation,
    Scharf,
    Hinweis
}

public interface IByteStream
{
    string Name { get; }

    bool IsOpen { get; }

    int BytesAvailable { get; }

    void Write(ReadOnlySpan<byte> data);

    /// <summary>
    /// The wait is bounded by the given timeout, measured on the caller's clock.
    /// </summary>
    int Read(Span<byte> buffer, TimeSpan wait, IClock clock);
}

public interface IClock
{
    DateTime UtcNow { get; }

    void Consume(TimeSpan wait);
}
