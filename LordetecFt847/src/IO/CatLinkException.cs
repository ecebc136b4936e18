namespace Lordetec.Ft847.IO;

/// <summary>
/// Die Leitung ist nicht mehr vertrauenswürdig: Zeitüberschreitung, Kurzlesen,
/// fehlender Echo, Schnittstellenfehler oder ein verabredungswidriger Zustand.
/// </summary>
public sealed class CatLinkException : Exception
{
    /// <summary>
    /// Transact throws this after marking the transport faulted, and again on every later call.
    /// Callers also throw it right after DeclareFault.
    /// </summary>
    public CatLinkException(string message) : base(message)
    {
    }
}

/// <summary>
/// Die Leitung ist gesund, aber der aufrufende Opcode ist in diesem Zustand nicht
/// freigegeben. Anders als <see cref="CatLinkException"/> heißt das: nichts ist
/// verworfen, nichts ist kaputt — der Befehl wurde verweigert, bevor er gesendet
/// wurde. Wer daraufhin die Leitung aufgibt, verwechselt freundliche Rejection mit Fehler.
/// </summary>
public sealed class LiveCommandRejectedException : InvalidOperationException
{
    /// <summary>
    /// This derives from InvalidOperationException, so a handler for that base type also catches
    /// rejections.
    /// </summary>
    public LiveCommandRejectedException(string message) : base(message)
    {
    }
}
