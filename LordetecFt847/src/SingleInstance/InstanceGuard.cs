namespace Lordetec.Ft847.SingleInstance;

/// <summary>
/// Holds a lock file in the temp folder for as long as the program runs, so a second copy can
/// see that the CAT port is already claimed. The file is opened without sharing and its first
/// byte is locked, because Mono enforces the byte lock between processes but not the sharing.
/// </summary>
public sealed class InstanceGuard : IDisposable
{
    private readonly FileStream? _lock;

    public InstanceGuard(string name)
    {
        LockPath = Path.Combine(Path.GetTempPath(), name + ".lock");
        try
        {
            var stream = new FileStream(LockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            try
            {
                stream.Lock(0, 1);
                _lock = stream;
            }
            catch (IOException)
            {
                stream.Dispose();
            }
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
        }
    }

    public string LockPath { get; }

    /// <summary>True when this is the only running copy.</summary>
    public bool HasExclusive => _lock is not null;

    public void Dispose() => _lock?.Dispose();
}
