using System;
using System.Collections.Generic;

namespace Lordetec.Ft847.Settings;

/// <summary>
/// The control help that <c>MainForm</c> sets as each named control's tooltip.
/// </summary>
public static class UiTips
{
    public static IReadOnlyDictionary<string, string> For(UiLanguage language) => language switch
    {
        UiLanguage.English => UiTipTables.English,
        UiLanguage.Japanese => UiTipTables.Japanese,
        UiLanguage.Italian => UiTipTables.Italian,
        UiLanguage.French => UiTipTables.French,
        UiLanguage.Spanish => UiTipTables.Spanish,
        UiLanguage.PortugueseBrazil => UiTipTables.PortugueseBrazil,
        _ => UiTipTables.German,
    };
}

/// <summary>
/// The German and English tables, with the same 29 texts in Build's order as the other five.
/// </summary>
public static partial class UiTipTables
{
    public static readonly IReadOnlyDictionary<string, string> German = Build(
        "FT-847 Crossband-Repeater. Der Haken SAT schaltet SAT ein. Menü 41 wird von Hand gestellt. CAT kann Menü 41 nicht setzen.",
        "Der Haken schaltet das FT-847 in den SAT-Modus: Port auf, CAT EIN, SAT EIN, CAT AUS, Port wieder frei. Schlägt das fehl, geht der Haken aus und die Lampe Störung bleibt aus. Der Haken wird nicht gespeichert.",
        "Anhaken, wenn Menü 41 X-RPT am Gerät von Hand auf ON steht. CAT kann Menü 41 nicht setzen. Der Hinweis darunter erscheint nach dem SAT-Haken. Der Haken wird nicht gespeichert.",
        "Serieller CAT-Port. COM7 ist vorgewählt, wenn er da ist oder gespeichert wurde. Das Öffnen der Liste öffnet den Port nicht. Verbunden wird nur, wenn beide Haken oben gesetzt sind.",
        "Liest die Portliste neu. Ein schon offener Port bleibt offen.",
        "Baudrate aus Menü 37: nur 4800, 9600 oder 57600. Vorgewählt ist die gespeicherte Rate, sonst 57600. Andere Raten werden nicht probiert. Leitung 8N2, ohne Handshake. DTR und RTS bleiben aus.",
        "VHF-Frequenz ab 144 MHz bis unter 146 MHz, in 10-Hz-Schritten. Vorgabe 145.325000. Eine neue gültige Eingabe kommt in die gespeicherte Liste. Das ist Frequenz A: zuerst die Sendefrequenz, bei einem späteren Wechsel auch die Empfangsfrequenz.",
        "UHF-Frequenz ab 430 MHz bis unter 440 MHz, in 10-Hz-Schritten. Vorgabe 433.325000. Der erste Wechsel hört hier und sendet auf VHF. Eine neue gültige Eingabe kommt in die gespeicherte Liste.",
        "Betriebsart FM, nur Anzeige. Es geht kein Modusbefehl hinaus. Beide Frequenzen müssen am Gerät auf FM stehen.",
        "Verweilzeit in der aktuellen Richtung. Nach einem geschriebenen Frequenzpaar, und vor dem ersten Paar ab Start, schreibt das Programm keine neue Frequenz, bis diese Zeit um ist. Die andere Frequenz wird so lange nicht gehört. Geprüft bei jeder Statusabfrage, etwa alle 200 ms plus CAT-Pausen. Werte: 3 s, 1 s und 500 ms.",
        "Nachlauf seit dem letzten Belegt oder seit F7 Senden meldete. Ein Wechsel wartet, bis diese Zeit um ist. Beim Start zählt der Startzeitpunkt als letztes Belegt, also wartet auch der erste Wechsel. 0 ms heißt kein zusätzlicher Nachlauf. Geprüft bei jeder Statusabfrage.",
        "Entprellung der Rauschsperre. Vor einem Wechsel muss die Rauschsperre mindestens so lange zu sein und F7 darf kein Senden melden. Öffnet die Rauschsperre, beginnt die Zeit neu. Untergrenze im Programm: 100 ms.",
        "Setzzeit. Nach Opcode 21 (Sendefrequenz) und Opcode 11 (Empfangsfrequenz) wartet das Programm so lange und sendet nichts. Danach liest es E7 und F7. Ist die Rauschsperre offen, bleibt diese Richtung. Das ist nicht die feste Pause von 50 ms nach jedem CAT-Block.",
        "Abschalten nach. AUS heißt Dauerbetrieb ohne Zeitgrenze. Bei 15, 30 oder 60 min gilt dasselbe wie Stopp: nur PTT AUS, SAT bleibt an. Die Grenze Belegt max. wirkt davon unabhängig. Das ist keine Sendezeitbegrenzung im Gerät.",
        "Belegt max. Bleibt die Rauschsperre ohne Unterbrechung offen, oder meldet F7 ohne Unterbrechung Senden, länger als dieser Wert, hört das Programm auf wie bei Stopp: nur PTT AUS, SAT bleibt an, und die Lampe Störung leuchtet. Schließt die Rauschsperre vorher, beginnt die Zeit neu. Werte: 1 Min., 3 Min. und 5 Min. Vorgabe ist 1 Min.",
        "Speichert Port, Baudrate, Frequenzen, Zeiten und die Haken dieser Spalte in settings.json neben dem Programm. Die Haken SAT-Modus und Menü 41 werden nie gespeichert. Ist dieser Haken aus, geht der Rest beim Schließen auf die Vorgaben zurück. Die Sprache wird in jedem Fall gespeichert.",
        "X-RPT ON in Menü 41 wird von Hand gestellt. Der Hinweis erscheint nach dem SAT-Haken und verschwindet, wenn er ausgeht.",
        "Hält dieses Fenster über den anderen. Die Wahl wird gespeichert.",
        "Öffnet das Protokoll in einem eigenen Fenster rechts von diesem. Die Größe ändert sich am Rand. Schließen nimmt den Haken weg. Vorgabe ist aus. Die Wahl wird gespeichert.",
        "Start braucht beide Haken, sonst erscheint „SAT-Modus und X-RPT angehakt?“. Der Port geht auf, CAT EIN, dann Opcode 21 vor Opcode 11, und der Umsetzer läuft. Kein SAT EIN und kein PTT EIN.",
        "Stopp beendet alles: PTT AUS (00 00 00 00 88), SAT AUS (8E), CAT AUS (80), COM frei, beide Haken aus. X-RPT geht mit SAT AUS aus. Die Lampe Störung bleibt aus. Hängt der Sender: SAT-Taste, Menü 41 aus, oder Strom aus.",
        "Kurzanleitung: zuerst die Rauschsperre schließen, dann den SAT-Haken (das Programm schaltet SAT ein), dann Menü 41 X-RPT von Hand auf ON und den Haken, dann FM, die Frequenzen und Start. Stopp gibt COM frei. Legal öffnet den Rechtshinweis.",
        "Grün, wenn CAT arbeitet. Rot ohne CAT-Verbindung.",
        "Das zuletzt kommandierte Paar. RX: UHF und TX: VHF ist die erste Richtung, danach wird gewechselt. Solange ein Signal empfangen und umgesetzt wird, ist RX blau und TX rot, mit weißer Schrift. Ohne Signal bleibt die Schrift normal.",
        "Orange, wenn der Umsetzer läuft und Bit 7 von E7 eine offene Rauschsperre meldet. Das Bit ist low-aktiv. Sonst grau.",
        "Rot, wenn der Umsetzer läuft und Bit 7 von F7 Senden meldet (low-aktiv), oder die Rauschsperre offen ist, weil Menü 41 dann sendet. Die Schrift nennt das Sendeband des kommandierten Paars, zum Beispiel Senden: VHF. Sonst nur Senden, und die Lampe ist grau.",
        "Rot, wenn die Leitung verworfen wurde oder der Umsetzer wegen einer Störung anhielt, etwa wegen Belegt max. oder Abschalten nach. Stopp und Trennen schalten diese Lampe nicht ein.",
        "Letzte Hinweise und CAT-Zeilen, auch wenn eine gespeicherte Zeit auf den nächsten Vorgabewert gesetzt wurde.",
        $"Sprache der Oberfläche: {Languages}. Beschriftungen, Hinweise, Info und Legal wechseln sofort. Die Wahl wird auch gespeichert, wenn Einstellungen merken aus ist. Der Fenstertitel bleibt FT-847 Crossband-Repeater. Die CAT-Zeilen im Protokoll bleiben deutsch.");

    public static readonly IReadOnlyDictionary<string, string> English = Build(
        "FT-847 Crossband-Repeater. The SAT tick switches SAT on. Menu 41 is set by hand. CAT cannot set menu 41.",
        "The tick puts the FT-847 into SAT mode: port open, CAT ON, SAT ON, CAT OFF, port released again. If that fails, the tick clears and the Fault lamp stays off. The tick is not saved.",
        "Tick when menu 41 X-RPT has been set to ON by hand on the radio. CAT cannot set menu 41. The hint below appears after the SAT tick. The tick is not saved.",
        "Serial CAT port. COM7 is preselected when it is present or was saved. Opening the list does not open the port. The port opens only when both ticks above are set.",
        "Reads the port list again. A port already open stays open.",
        "Menu 37 baud rate: only 4800, 9600 or 57600. The preselection is the saved rate, otherwise 57600. Other rates are not tried. Line 8N2, no handshake. DTR and RTS stay off.",
        "VHF frequency from 144 MHz up to, but not including, 146 MHz, in 10 Hz steps. Default 145.325000. A new valid entry joins the saved list. This is frequency A: first the transmit frequency, and in a later swap also the receive frequency.",
        "UHF frequency from 430 MHz up to, but not including, 440 MHz, in 10 Hz steps. Default 433.325000. The first swap listens here and transmits on VHF. A new valid entry joins the saved list.",
        "Mode FM, display only. No mode command goes out. Both frequencies must be set to FM on the radio.",
        "Dwell on the current direction. After a frequency pair is written, and before the first pair after Start, the program writes no new frequency until this time is up. The other frequency is not heard meanwhile. Checked at every status read, about every 200 ms plus the CAT pauses. Values: 3 s, 1 s and 500 ms.",
        "Hang since the last busy, or since F7 last reported transmit. A swap waits until this time has passed. At start the moment of Start counts as the last busy, so the first swap waits too. 0 ms means no extra hang. Checked at every status read.",
        "Squelch debounce. The squelch must stay closed and F7 must not report transmit for at least this time before a swap. If the squelch opens, the time starts again. Lower limit in the program: 100 ms.",
        "Settle time. After opcode 21 (transmit frequency) and opcode 11 (receive frequency) the program waits this long and sends nothing. Then it reads E7 and F7. If the squelch is open, this direction is kept. This is not the fixed 50 ms pause after each CAT block.",
        "Shut down after. OFF means continuous operation without a time limit. At 15, 30 or 60 min the same happens as with Stop: PTT OFF only, SAT stays on. The busy limit still acts on its own. This is not a transmit timer in the radio.",
        "Busy limit. If the squelch stays open without a break, or F7 reports transmit without a break, for longer than this value, the program stops as with Stop: PTT OFF only, SAT stays on and the Fault lamp lights. If the squelch closes before, the time starts again. Values: 1 min, 3 min and 5 min. The default is 1 min.",
        "Saves port, baud rate, frequencies, times and the ticks of this column in settings.json beside the program. The SAT mode and menu 41 ticks are never saved. If this box is clear, closing returns the rest to the defaults. The language is saved either way.",
        "X-RPT ON in menu 41 is set by hand. The hint appears after the SAT tick and hides when it clears.",
        "Keeps this window above the others. The choice is saved.",
        "Opens the log in a window of its own to the right of this one. Drag the edge to resize it. Closing it clears the tick. The default is off. The choice is saved.",
        "Start needs both ticks, otherwise “SAT mode and X-RPT ticked?” appears. The port opens, CAT ON, then opcode 21 before opcode 11, and the repeater runs. No SAT ON and no PTT ON.",
        "Stop ends everything: PTT OFF (00 00 00 00 88), SAT OFF (8E), CAT OFF (80), COM released, both ticks clear. X-RPT goes off with SAT OFF. The Fault lamp stays off. If the transmitter sticks: SAT button, menu 41 off, or power off.",
        "Short guide: first close the squelch, then the SAT tick (the program switches SAT on), then menu 41 X-RPT to ON by hand and its tick, then FM, the frequencies and Start. Stop releases COM. Legal opens the legal notice.",
        "Green when CAT works. Red without a CAT connection.",
        "The last commanded pair. RX: UHF and TX: VHF is the first direction, then it swaps. While a signal is received and repeated, RX is blue and TX red, with white text. Without a signal the text stays plain.",
        "Orange when the repeater runs and bit 7 of E7 reports an open squelch. The bit is active low. Otherwise grey.",
        "Red when the repeater runs and bit 7 of F7 reports transmit (active low), or the squelch is open, because menu 41 then transmits. The text names the transmit band of the commanded pair, for example Transmit: VHF. Otherwise just Transmit, and the lamp is grey.",
        "Red when the link was discarded or the repeater stopped for a fault, for example the busy limit or shut down after. Stop and Disconnect do not light this lamp.",
        "Latest notes and CAT lines, including when a saved time was moved to the nearest preset.",
        $"Interface language: {Languages}. Labels, tips, Info and Legal change at once. The choice is saved even when Remember settings is off. The window title stays FT-847 Crossband-Repeater. The CAT lines in the log stay in German.");
}
