namespace Lordetec.Ft847.Protocol;

/// <summary>
/// Port-agnostischer Funkzustand für die Regelschicht eines Umsetzers.
///
/// Kapselt, was ein Umsetzer aus den beiden Zustandsabfragen ableitet: belegt,
/// sendend, oder beides unbekannt. <c>Unknown</c> ist bewusst nicht "frei" — ein
/// fehlerhafter Zustand muss als unbekannt sichtbar bleiben statt als kanalfrei
/// zu erscheinen.
/// </summary>
public readonly record struct LinkObservation(
    TriState Busy,
    TriState Transmitting,
    byte? RxRaw,
    byte? TxRaw,
    string Detail)
{
    /// <summary>
    /// Both states are Unknown, so neither IsKnown nor IsKnownIdle can be true for this value.
    /// </summary>
    public static LinkObservation Unknown(string detail) =>
        new(TriState.Unknown, TriState.Unknown, null, null, detail);

    /// <summary>
    /// Status bytes yield only Yes or No, so this result is always known. Detail joins both German
    /// texts with " | ".
    /// </summary>
    public static LinkObservation From(RxStatus rx, TxStatus tx)
    {
        var busy = rx.Busy ? TriState.Yes : TriState.No;
        var transmitting = tx.CatPttTx ? TriState.Yes : TriState.No;

        return new LinkObservation(busy, transmitting, rx.Raw, tx.Raw, $"{rx.German} | {tx.German}");
    }

    public bool IsKnownIdle => Busy == TriState.No && Transmitting == TriState.No;
    public bool IsKnown => Busy != TriState.Unknown && Transmitting != TriState.Unknown;
}
