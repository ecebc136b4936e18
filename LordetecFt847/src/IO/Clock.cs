/*
 * Two IClock implementations: SystemClock blocks the calling thread for each wait, while
 * ManualClock keeps its own time, which moves forward only through Consume or Advance.
 */
namespace Lordetec.Ft847.IO;

public sealed class SystemClock : IClock
{
    public DateTime UtcNow => DateTime.UtcNow;

    public void Consume(TimeSpan wait)
    {
        if (wait > TimeSpan.Zero)
        {
            Thread.Sleep(wait);
        }
    }
}

public sealed class ManualClock : IClock
{
    public ManualClock()
    {
        UtcNow = new DateTime(2026, 11, 7, 18, 0, 0, DateTimeKind.Utc);
    }

    public DateTime UtcNow { get; private set; }

    public void Consume(TimeSpan wait)
    {
        // Zero or negative waits are ignored, so UtcNow never moves backwards.
        if (wait > TimeSpan.Zero)
        {
            UtcNow += wait;
        }
    }

    public void Advance(TimeSpan wait) => Consume(wait);
}
