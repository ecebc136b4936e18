/*
 * Fixed operator texts for a crossband repeater control program: a start banner, setup steps,
 * legal notices and a set of German safety and protocol notes (emergency stop, menu 41, second CAT
 * user, band plan, baud rate, CAT ON, timing, swap limits, coverage gap, findings). Every text is
 * a compile-time string constant, so nothing here holds state or needs a call order. Setup steps
 * and legal notice exist in German plus six translations. Steps and Legal map a UiLanguage value
 * to the matching constant and fall back to German for any value they do not list. The other notes
 * exist only in German.
 */
using Lordetec.Ft847.Settings;

namespace Lordetec.Ft847.Safety;

/// <summary>
/// Static, with only constants and two pure switch lookups, so it has no instance or mutable state
/// and needs no setup before use.
/// </summary>
public static class OperatorText
{
    /// <summary>
    /// One-line German banner stating that start is explicit and PTT ON is not sent. Like every
    /// const here, its value is copied into calling code at compile time, so callers in other
    /// assemblies see an edit only after they are rebuilt.
    /// </summary>
    public const string Banner =
        "FT-847 Kreuzband. Start ist ausdrücklich. PTT EIN wird nicht gesendet.";

    /// <summary>
    /// German setup guide, and the fallback that Steps returns. Lines are split with \r\n, the
    /// Windows line break, so a multi-line text control shows each numbered step on its own line.
    /// The seven steps and the busy-limit and shut-down choices are repeated in each translated
    /// SetupSteps constant, so a changed step has to be changed in all of them to keep the
    /// languages aligned.
    /// </summary>
    public const string SetupSteps =
        "FT-847 Crossband-Repeater\r\n\r\n1) Rauschsperre schließen.\r\n" +
        "2) Haken „FT-847 im SAT-Modus?“ setzen. Das Programm schaltet SAT ein und gibt COM wieder frei.\r\n" +
        "3) Menü 41 X-RPT am Gerät auf ON stellen und den Haken setzen. CAT kann Menü 41 nicht setzen.\r\n" +
        "4) Beide Frequenzen auf FM stellen.\r\n5) VHF und UHF hier einstellen.\r\n" +
        "6) Start. Der Port geht auf, CAT EIN, dann Opcode 21 vor Opcode 11. Derselbe Knopf zeigt dann Stopp.\r\n" +
        "7) Stopp beendet alles: PTT AUS, SAT AUS, CAT AUS, COM frei, beide Haken aus.\r\n\r\n" +
        "Belegt max.: 1 Min., 3 Min. oder 5 Min.\r\nAbschalten nach: AUS, 15 min, 30 min oder 60 min. AUS ohne Zeitgrenze.\r\n" +
        "Hängt der Sender: SAT-Taste, Menü 41 aus, oder Strom aus.";

    /// <summary>
    /// German legal notice, and the fallback that Legal returns. It covers legal scope,
    /// redistribution terms, the licensed-operator requirement, disclaimer, amplifier heat
    /// protection and field-exposure rules. It ends with the responsible-person block written
    /// inline, while the English notice appends Address, so that block has to be edited in every
    /// notice to stay the same.
    /// </summary>
    public const string LegalNotice =
        "Geltungsbereich: Bundesrepublik Deutschland. Es gilt ausschließlich deutsches Recht.\r\n\r\n" +
        "Diese Software ist Freeware. © LORDETEC 2026.\r\n\r\n" +
        "Weitergabe ist nur für nicht-kommerzielle Zwecke erlaubt, nur unverändert und mit diesem Copyright-Hinweis.\r\n\r\n" +
        "Den Crossband-Repeater (X-RPT) dürfen nur lizenzierte Funkamateure mit gültiger Amateurfunklizenz betreiben. Es gelten das Amateurfunkgesetz (AFuG) und die Amateurfunkverordnung (AFuV). Der Betreiber ist für den Betrieb nach den geltenden Vorschriften verantwortlich.\r\n\r\n" +
        "Haftungsausschluss: Die Nutzung erfolgt auf eigene Gefahr und ohne Gewährleistung.\r\n\r\n" +
        "Geräteschutz: Repeaterbetrieb bedeutet lange Sendezeiten (hohe Einschaltdauer). Dauerbetrieb mit hoher Leistung kann die Endstufe des FT-847 überhitzen und beschädigen. Sendeleistung reduzieren (z. B. max. 25 W), für Kühlung sorgen, Betrieb beaufsichtigen; Belegt max. und Abschalten nach nutzen.\r\n\r\n" +
        "EMVU: Der Betreiber muss die Vorschriften zum Schutz von Personen in elektromagnetischen Feldern einhalten, in Deutschland die Verordnung über das Nachweisverfahren zur Begrenzung elektromagnetischer Felder (BEMFV), einschließlich der Anzeige ortsfester Amateurfunkanlagen bei der Bundesnetzagentur (BNetzA). Bei Dauersendebetrieb erhöht sich die Exposition; Sicherheitsabstände neu bewerten.\r\n\r\n" +
        "Verantwortliche Person:\r\nMax Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// English counterpart of SetupSteps, returned by Steps for UiLanguage.English. It has the same
    /// seven steps and the same option lists in the same order.
    /// </summary>
    public const string SetupStepsEnglish =
        "FT-847 Crossband-Repeater\r\n\r\n1) Close the squelch.\r\n" +
        "2) Tick “FT-847 in SAT mode?”. The program switches SAT on and releases COM again.\r\n" +
        "3) Set menu 41 X-RPT to ON on the radio by hand and tick the box. CAT cannot set menu 41.\r\n" +
        "4) Set both frequencies to FM.\r\n5) Set VHF and UHF here.\r\n" +
        "6) Start. The port opens, CAT ON, then opcode 21 before opcode 11. The same button then shows Stop.\r\n" +
        "7) Stop ends everything: PTT OFF, SAT OFF, CAT OFF, COM released, both ticks clear.\r\n\r\n" +
        "Busy limit: 1 min, 3 min or 5 min.\r\n" +
        "Shut down after: OFF, 15 min, 30 min or 60 min. OFF has no time limit.\r\n" +
        "If the transmitter sticks: SAT button, menu 41 off, or power off.";

    /// <summary>
    /// The last line appends Address. A const may refer to another const declared further down the
    /// class, and + between constants is folded at compile time, so the result is still one const
    /// string.
    /// </summary>
    public const string LegalNoticeEnglish =
        "Scope: Federal Republic of Germany. German law applies exclusively. The German text is the legally binding version.\r\n\r\n" +
        "This software is freeware. © LORDETEC 2026.\r\n\r\n" +
        "Distribution is allowed only for non-commercial purposes, only unchanged, and with this copyright notice.\r\n\r\n" +
        "Only licensed radio amateurs holding a valid amateur radio licence may operate the crossband repeater (X-RPT). The German Amateur Radio Act (Amateurfunkgesetz, AFuG) and the Amateur Radio Ordinance (Amateurfunkverordnung, AFuV) apply. The operator is responsible for operating within the applicable rules.\r\n\r\n" +
        "Disclaimer: Use is at your own risk and without warranty.\r\n\r\n" +
        "Equipment protection: Repeater operation means long transmit periods (a high duty cycle). Continuous operation at high power can overheat and damage the FT-847 power amplifier. Reduce transmit power (for example 25 W maximum), provide cooling, and supervise operation; use the busy limit and shut down after.\r\n\r\n" +
        "EMF exposure: The operator must comply with the rules that protect people from electromagnetic fields. In Germany that is the Ordinance on the Verification Procedure to Limit Electromagnetic Fields (BEMFV), including notification of fixed amateur radio installations to the Federal Network Agency (Bundesnetzagentur, BNetzA). Continuous transmission increases exposure; reassess the safety distances.\r\n\r\n" +
        "Responsible person:\r\n" +
        Address;

    /// <summary>
    /// German emergency note with no translation. It states that Stop sends only the PTT OFF frame
    /// and no SAT OFF, that the radio's internal repeater does the keying, and that a crash, a
    /// pulled USB lead or a lost port does not unkey the transmitter. The operator is pointed to
    /// the SAT key, menu 41 or the power supply. Because it names exact byte frames, it has to
    /// match what the program really sends.
    /// </summary>
    public const string Emergency =
        "Wenn der Sender tastet: Stopp sendet nur PTT AUS (00 00 00 00 88). SAT AUS wird nicht gesendet, SAT bleibt wie am Gerät gestellt. PTT EIN wird nicht gesendet, der interne Umsetzer tastet. Das ist ein Versuch. Am Gerät die SAT-Taste drücken oder Menü 41 auf OFF stellen. Tastet er weiter, die Stromversorgung trennen. Absturz, USB-Abzug oder eine verlorene Schnittstelle entlasten den Sender nicht. Die Menüliste der Bedienungsanleitung (1–42 und 90–96) enthält keinen Sendezeitbegrenzer. Die Aufsichtszeit hier ist nur Software.";

    /// <summary>
    /// German note on the one-time manual setup before Start: SAT on, squelch closed, FM, the
    /// suggested receive and transmit frequencies, and menu 41 on. It says Start writes only the
    /// two SAT frequencies, receive on B first and then transmit on A. It also says CAT cannot set
    /// menu 41, which is why that step stays manual.
    /// </summary>
    public const string Menu41 =
        "Einmal vor dem Start am Gerät: SAT an, Rauschsperre zu, FM, Empfang 433,325 MHz, Senden 145,325 MHz, Menü 41 X-RPT auf ON. Der Start sendet kein SAT EIN und keinen Modusbefehl. Er schreibt nur die SAT-Frequenzen, zuerst Empfang auf Frequenz B und Senden auf Frequenz A. CAT kann Menü 41 nicht setzen. Stopp und Fehler senden kein SAT AUS.";

    /// <summary>
    /// German warning against a second CAT user: no other control program may run at the same time,
    /// a busy port is not taken over, and the suggested port and 57600 baud do not connect by
    /// themselves. It also separates the packet socket from the CAT socket. It notes that F7 may
    /// keep reporting receive while PTT comes from the packet socket.
    /// </summary>
    public const string Ptc =
        "Kein zweiter CAT-Teilnehmer. PTC-IIe, APRS oder ein anderes Steuerprogramm nicht gleichzeitig betreiben. Der Anschluss wird nicht übernommen, wenn er belegt ist. COM7 und 57600 stehen als Vorschlag, verbinden aber nicht von selbst. Die Paketbuchse ist nicht die CAT-Buchse. F7 kann bei PTT an der Paketbuchse weiter Empfang melden.";

    /// <summary>
    /// German note that the two default frequencies are only starting values, not cleared repeater
    /// channels. Band plan, licence and coordination are left to the operator. It repeats the 25 W
    /// front-panel ceiling and says this software does not set transmit power.
    /// </summary>
    public const string Bandplan =
        "145,325000 MHz und 433,325000 MHz sind die genannten Startwerte, keine freigegebenen Relaiskanäle. Bandplan, Lizenz und Frequenzkoordination liegen bei der Bedienung. Die Anleitung warnt vor Störungen durch Crossband-Umsetzer und empfiehlt für echten Relaisbetrieb höchstens 25 W an der Frontplatte. Diese Software stellt die Leistung nicht.";

    /// <summary>
    /// German note on serial settings. Menu 37 offers 4800, 9600 or 57600 baud with 4800 as the
    /// factory value. 57600 is preselected but used only after a click, and no other rate is tried.
    /// The line format it names is 8 data bits, no parity, 2 stop bits, no flow control, with DTR
    /// and RTS off unless set. The text has to follow any change to the port setup.
    /// </summary>
    public const string Baud =
        "Menü 37 laut Bedienungsanleitung: 4800, 9600 oder 57600 Baud. Werkseinstellung 4800. An diesem Gerät ist 57600 bestätigt und in der Liste vorgewählt. Verbunden wird erst nach einem Klick. Andere Raten werden nicht probiert. Leitung: 8 Datenbits, keine Parität, 2 Stoppbits, keine Flusskontrolle. DTR und RTS bleiben aus, solange sie nicht ausdrücklich gesetzt werden. Das ist nicht die Einstellung eines PTC.";

    /// <summary>
    /// German note that CAT ON is the single write allowed in read mode and is sent only after
    /// confirmation. CAT OFF, opcode 80, is its own button and is not part of Stop or disconnect.
    /// </summary>
    public const string CatOn =
        "CAT EIN (00 00 00 00 00) ist die einzige Schreibausnahme im Lesemodus. Sie wird nur nach Bestätigung gesendet. Ob das Gerät ohne diesen Befehl antwortet, ist nicht belegt; Anleitung und Hamlib führen ihn. CAT AUS (Opcode 80) ist eine zweite, eigene Taste und kein Teil von Stopp oder Trennen.";

    /// <summary>
    /// German timing note. Debounce, hang time and dwell are user-chosen millisecond limits, not
    /// measured radio timings. With one status byte E7 and no second squelch, the unmonitored
    /// frequency is deaf, and a switch can miss calls on both sides. It sets at least 50 ms between
    /// CAT commands. It says each command's five bytes go out as one block, since the manual's 200
    /// ms per byte is only an upper bound.
    /// </summary>
    public const string Timing =
        "Entprellung, Nachlauf und Verweilzeit sind wählbare Grenzen in Millisekunden, keine gemessene FT-847-Zeit und kein SuperControl-Wert „Geschwindigkeit 5“. Während eine Frequenz gehört wird, ist die andere taub. Während eines Wechsels können beide Seiten einen Anruf verpassen. Es gibt nur ein Statusbyte E7 und keine zweite Rauschsperre. Die Pause zwischen CAT-Befehlen ist mindestens 50 ms nach der empirischen Hamlib-Angabe, nicht nach einer Yaesu-Millisekunde. „Bis zu 200 ms zwischen jedem Byte“ in der Anleitung ist eine Obergrenze. Die fünf Bytes gehen als ein Block, nicht mit 200 ms Abstand. Die Aufsichtszeit und die Grenze für hängendes Belegt sind Software. Sie sind kein Sendezeitbegrenzer im Gerät.";

    /// <summary>
    /// German explanation of the swap limits. Opcodes 11 and 21 are not atomic, so both sides
    /// briefly sit in the same band, and switching happens only with the squelch closed. SAT OFF in
    /// each swap would leave X-RPT, so SAT stays on. The swap trusts the commanded pair instead of
    /// reading 13 and 23. Stop sends only 00 00 00 00 88, and PTT ON is never built.
    /// </summary>
    public const string BlockReason =
        "Der Wechsel ist nicht atomar: zwischen Opcode 11 und 21 liegen beide Seiten kurz im selben Band. Gewechselt wird nur bei geschlossener Rauschsperre. Die FAQ sagt, im Satellitenbetrieb kein Duplex auf einem Band. SAT AUS in jedem Wechsel würde X-RPT verlassen, weil die SAT-Taste den Umsetzer beendet. SuperControl tauscht die VFOs, während er an bleibt. Opcode 11 und 21 sind die Setzbefehle der Anleitung und von Hamlib. 13 und 23 stehen in der Befehlstabelle; der Wechsel liest sie nicht, weil SuperControl das Sub-VFO als nicht abfragbar beschreibt. Es gilt das kommandierte Paar. Stopp sendet nur 00 00 00 00 88, kein 8E. Hamlib sendet 00 00 00 01 88; das verwenden wir nicht. PTT EIN wird nicht gebaut.";

    /// <summary>
    /// German note on the coverage gap: one direction is always unheard. A shorter dwell does not
    /// reliably shrink the gap; it only misses shorter calls and switches the band relays more
    /// often. Each 2 m/70 cm change switches those relays, whose lifetime is unmeasured, so HF and
    /// mode changes are not offered.
    /// </summary>
    public const string Coverage =
        "Abdeckungslücke: eine Richtung wird immer nicht gehört. Kürzere Verweilzeit verkleinert die Lücke nicht zuverlässig, sie verpasst nur kürzere Anrufe und bewegt die Bandrelais öfter. Jeder 2-m/70-cm-Wechsel schaltet die Bandrelais. Die Lebensdauer dafür ist nicht gemessen. KW- und Moduswechsel werden deshalb gar nicht angeboten.";

    /// <summary>
    /// German findings taken from sources, without measurement on this radio. They give the frame
    /// as five bytes, opcode last, 8N2, and the busy rule as E7 bit 7 low for squelch open. F7 bit
    /// 7 low means transmit. Frequencies are BCD in 10 Hz steps: 43 21 00 00 gives the digits
    /// 43210000, times 10 Hz is 432 100 000 Hz, or 432.1 MHz. Opcode 11 sets SAT receive and 21
    /// sets SAT transmit. A failed read becomes unknown, not free.
    /// </summary>
    public const string Feasibility =
        "Befund, Stand der Quellen, ohne Messung an diesem Gerät.\r\n\r\n" +
        "Baud: Menü 37 bietet 4800, 9600 und 57600. Werk ist 4800. 57600 ist zulässig, wenn das Menü es zeigt, und wird nicht still gesetzt.\r\n\r\n" +
        "Rahmen: fünf Bytes, Opcode zuletzt, 8N2, keine Parität, keine Handshake-Leitungen. Nullmodem, eingebauter Pegelwandler. FC-20-Steuerkabel vorher abziehen.\r\n\r\n" +
        "E7, ein Byte: Bit7 low = Rauschsperre offen = belegt. Die Anmerkungen zu RX- und TX-Status sind im Handbuch vertauscht. Hamlib liest E7 so. F7 Bit7 low = Senden laut CAT. F7 lügt bei PTT an der Paketbuchse.\r\n\r\n" +
        "Frequenz: BCD, 10 Hz, Beispiel 43 21 00 00 = 432,1000 MHz. Opcode 11 setzt SAT-RX, 21 setzt SAT-TX. Lesen 03, 13 und 23 ist in der aktuellen Anleitung fünf Bytes Frequenz plus Modus. Frühe Geräte und die Sub-VFO-Angaben bleiben widersprüchlich. Ein Fehlschlag wird Unbekannt, nicht „frei“.\r\n\r\n" +
        "Kein atomares VFO-Tauschen. Kein CAT für Menü 41. Kein TOT in der Menüliste. PTT EIN (08) wird für diesen Umsetzer nicht gebaut.\r\n\r\n" +
        "Der ausdrückliche Start lässt SAT an und tauscht nur die SAT-Frequenzen. Diagnose allein schreibt keine Frequenz. Sub-VFO-Lesen ist keine Voraussetzung.";

    /// <summary>
    /// Private contact block. In this file only LegalNoticeEnglish uses it; the other notices
    /// repeat the same text inline, so changing it here leaves them unchanged.
    /// </summary>
    private const string Address = "Max Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// Japanese setup steps, returned by Steps for UiLanguage.Japanese. The seven-step order and
    /// the minute options follow SetupSteps.
    /// </summary>
    public const string SetupStepsJapanese =
        "FT-847 Crossband-Repeater\r\n\r\n1) スケルチを閉じる。\r\n" +
        "2) 「FT-847はSATモード?」にチェック。プログラムがSATをオンにし、COMを再び放します。\r\n" +
        "3) メニュー41 X-RPTを無線機で手でONにし、チェックを入れる。CATではメニュー41を設定できない。\r\n" +
        "4) 両方の周波数をFMにする。\r\n5) ここでVHFとUHFを設定する。\r\n" +
        "6) 開始。ポートが開き、CATオン、そのあとオペコード21をオペコード11より先に。同じボタンが停止になる。\r\n" +
        "7) 停止はすべて終わる: PTTオフ、SATオフ、CATオフ、COM解放、両方のチェックが外れる。\r\n\r\n" +
        "ビジー上限: 1分、3分または5分。\r\n停止まで: オフ、15 min、30 minまたは60 min。オフは時間制限なし。\r\n" +
        "送信機が戻らないとき: SATボタン、メニュー41をオフ、または電源を切る。";

    /// <summary>
    /// Japanese notice for UiLanguage.Japanese. Like each translation, it states that the German
    /// version is binding and ends with the contact block inline.
    /// </summary>
    public const string LegalNoticeJapanese =
        "適用範囲: ドイツ連邦共和国。ドイツ語版が法的に拘束力を持ち、ドイツ法が排他的に適用されます。\r\n\r\n" +
        "このソフトウェアはフリーウェアです。 © LORDETEC 2026。\r\n\r\n" +
        "再配布は非商用に限り、改変せず、この著作権表示を付けた場合に限り許されます。\r\n\r\n" +
        "クロスバンドレピーター（X-RPT）を運用できるのは、有効なアマチュア無線免許を持つ免許人だけです。ドイツのアマチュア無線法（Amateurfunkgesetz、AFuG）およびアマチュア無線規則（Amateurfunkverordnung、AFuV）が適用されます。運用者は、適用される規定に従った運用について責任を負います。\r\n\r\n" +
        "免責: 使用は自己責任であり、保証はありません。\r\n\r\n" +
        "機器の保護: レピーター運用は長い送信時間（高いデューティサイクル）を意味します。高出力での連続運用はFT-847の終段を過熱させ、損傷することがあります。送信出力を下げる（例: 最大25 W）、冷却し、運用を監視してください。ビジー上限と停止までの時間を使ってください。\r\n\r\n" +
        "電磁界への人体ばく露: 運用者は、電磁界から人を守る規定を守らなければなりません。ドイツでは、電磁界を制限するための証明手続きに関する規則（BEMFV）であり、固定アマチュア無線設備の連邦ネットワーク庁（Bundesnetzagentur、BNetzA）への届出を含みます。連続送信ではばく露が増えます。安全距離を見直してください。\r\n\r\n" +
        "責任者:\r\nMax Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// Italian setup steps for UiLanguage.Italian, with the same seven steps and option lists as
    /// SetupSteps.
    /// </summary>
    public const string SetupStepsItalian =
        "FT-847 Crossband-Repeater\r\n\r\n1) Chiudere lo squelch.\r\n" +
        "2) Spuntare «FT-847 in modo SAT?». Il programma accende il SAT e rilascia di nuovo la COM.\r\n" +
        "3) Mettere il menu 41 X-RPT su ON a mano sulla radio e spuntare la casella. Il CAT non può impostare il menu 41.\r\n" +
        "4) Mettere entrambe le frequenze in FM.\r\n5) Impostare qui VHF e UHF.\r\n" +
        "6) Avvio. La porta si apre, CAT ON, poi l'opcode 21 prima dell'opcode 11. Lo stesso pulsante mostra poi Arresto.\r\n" +
        "7) Stop chiude tutto: PTT OFF, SAT OFF, CAT OFF, COM libera, entrambe le spunte via.\r\n\r\n" +
        "Occupato max.: 1 min, 3 min o 5 min.\r\nSpegnimento: OFF, 15 min, 30 min o 60 min. OFF non ha limite di tempo.\r\n" +
        "Se il trasmettitore resta inserito: tasto SAT, menu 41 su OFF, oppure togliere l'alimentazione.";

    /// <summary>
    /// Italian notice for UiLanguage.Italian, in the same section order as the German notice, with
    /// the contact block inline.
    /// </summary>
    public const string LegalNoticeItalian =
        "Ambito: Repubblica federale di Germania. La versione tedesca è giuridicamente vincolante e si applica esclusivamente il diritto tedesco.\r\n\r\n" +
        "Questo software è freeware. © LORDETEC 2026.\r\n\r\n" +
        "La diffusione è consentita solo per scopi non commerciali, solo senza modifiche e con questa indicazione di copyright.\r\n\r\n" +
        "Il ripetitore crossband (X-RPT) può essere usato solo da radioamatori con una licenza radioamatoriale valida. Si applicano la legge tedesca sull'attività radioamatoriale (Amateurfunkgesetz, AFuG) e il relativo regolamento (Amateurfunkverordnung, AFuV). L'operatore è responsabile dell'uso secondo le norme vigenti.\r\n\r\n" +
        "Esclusione di responsabilità: l'uso è a proprio rischio e senza garanzia.\r\n\r\n" +
        "Protezione dell'apparato: il servizio da ripetitore significa lunghi tempi di trasmissione (duty cycle alto). Il funzionamento continuo ad alta potenza può surriscaldare e danneggiare il finale dell'FT-847. Ridurre la potenza (per esempio al massimo 25 W), garantire il raffreddamento e sorvegliare l'uso; usare occupato max. e spegnimento.\r\n\r\n" +
        "Esposizione ai campi: l'operatore deve rispettare le norme che proteggono le persone dai campi elettromagnetici. In Germania è il regolamento sulla procedura di verifica per limitare i campi elettromagnetici (BEMFV), compresa la dichiarazione degli impianti radioamatoriali fissi all'Agenzia federale delle reti (Bundesnetzagentur, BNetzA). La trasmissione continua aumenta l'esposizione; rivalutare le distanze di sicurezza.\r\n\r\n" +
        "Persona responsabile:\r\nMax Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// French setup steps for UiLanguage.French. The shut-down OFF option is written as ARRÊT, and
    /// it keeps the order of SetupSteps.
    /// </summary>
    public const string SetupStepsFrench =
        "FT-847 Crossband-Repeater\r\n\r\n1) Fermer le squelch.\r\n" +
        "2) Cocher « FT-847 en mode SAT ? ». Le programme active le SAT et libère de nouveau le COM.\r\n" +
        "3) Mettre le menu 41 X-RPT sur ON à la main sur la radio et cocher la case. Le CAT ne peut pas régler le menu 41.\r\n" +
        "4) Mettre les deux fréquences en FM.\r\n5) Régler ici VHF et UHF.\r\n" +
        "6) Marche. Le port s'ouvre, CAT ON, puis l'opcode 21 avant l'opcode 11. Le même bouton affiche ensuite Arrêt.\r\n" +
        "7) Stop termine tout : PTT OFF, SAT OFF, CAT OFF, COM libéré, les deux cases vidées.\r\n\r\n" +
        "Occupé max. : 1 min, 3 min ou 5 min.\r\nArrêt après : ARRÊT, 15 min, 30 min ou 60 min. ARRÊT n'a pas de limite de temps.\r\n" +
        "Si l'émetteur reste collé : touche SAT, menu 41 sur OFF, ou couper l'alimentation.";

    /// <summary>
    /// French notice for UiLanguage.French, with the same sections and the contact block inline.
    /// </summary>
    public const string LegalNoticeFrench =
        "Champ d'application : République fédérale d'Allemagne. La version allemande fait foi et le droit allemand s'applique exclusivement.\r\n\r\n" +
        "Ce logiciel est un freeware. © LORDETEC 2026.\r\n\r\n" +
        "La diffusion n'est permise qu'à des fins non commerciales, seulement sans modification et avec cette mention de copyright.\r\n\r\n" +
        "Seul un radioamateur titulaire d'une licence radioamateur valide peut exploiter le relais crossband (X-RPT). La loi allemande sur la radio d'amateur (Amateurfunkgesetz, AFuG) et son règlement (Amateurfunkverordnung, AFuV) s'appliquent. L'opérateur est responsable de l'exploitation selon les règles en vigueur.\r\n\r\n" +
        "Exclusion de responsabilité : l'usage se fait aux risques de l'utilisateur et sans garantie.\r\n\r\n" +
        "Protection de l'appareil : le service relais signifie de longs temps d'émission (un taux d'utilisation élevé). Un fonctionnement continu à forte puissance peut surchauffer et endommager l'étage final du FT-847. Réduire la puissance (par exemple 25 W au maximum), assurer le refroidissement et surveiller l'exploitation ; utiliser occupé max. et arrêt après.\r\n\r\n" +
        "Exposition aux champs : l'opérateur doit respecter les règles qui protègent les personnes contre les champs électromagnétiques. En Allemagne, c'est le règlement sur la procédure de vérification visant à limiter les champs électromagnétiques (BEMFV), y compris la déclaration des installations radioamateur fixes à l'Agence fédérale des réseaux (Bundesnetzagentur, BNetzA). L'émission continue augmente l'exposition ; réévaluer les distances de sécurité.\r\n\r\n" +
        "Personne responsable :\r\nMax Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// Spanish setup steps for UiLanguage.Spanish, with the same seven steps and option lists as
    /// SetupSteps.
    /// </summary>
    public const string SetupStepsSpanish =
        "FT-847 Crossband-Repeater\r\n\r\n1) Cerrar el silenciador.\r\n" +
        "2) Marcar «¿FT-847 en modo SAT?». El programa activa el SAT y vuelve a soltar el COM.\r\n" +
        "3) Poner el menú 41 X-RPT en ON a mano en el equipo y marcar la casilla. El CAT no puede ajustar el menú 41.\r\n" +
        "4) Poner las dos frecuencias en FM.\r\n5) Ajustar aquí VHF y UHF.\r\n" +
        "6) Arranque. El puerto se abre, CAT ON, luego el opcode 21 antes del opcode 11. El mismo botón muestra después Parar.\r\n" +
        "7) Parar termina todo: PTT OFF, SAT OFF, CAT OFF, COM libre, las dos marcas fuera.\r\n\r\n" +
        "Ocupado máx.: 1 min, 3 min o 5 min.\r\nApagar tras: OFF, 15 min, 30 min o 60 min. OFF no tiene límite de tiempo.\r\n" +
        "Si el transmisor se queda enganchado: tecla SAT, menú 41 en OFF, o quitar la alimentación.";

    /// <summary>
    /// Spanish notice for UiLanguage.Spanish, with the same sections and the contact block inline.
    /// </summary>
    public const string LegalNoticeSpanish =
        "Ámbito: República Federal de Alemania. La versión alemana es jurídicamente vinculante y se aplica exclusivamente el derecho alemán.\r\n\r\n" +
        "Este programa es freeware. © LORDETEC 2026.\r\n\r\n" +
        "La distribución solo se permite con fines no comerciales, solo sin cambios y con este aviso de copyright.\r\n\r\n" +
        "El repetidor crossband (X-RPT) solo lo pueden usar radioaficionados con una licencia de radioaficionado válida. Se aplican la ley alemana de radioafición (Amateurfunkgesetz, AFuG) y su reglamento (Amateurfunkverordnung, AFuV). El operador es responsable del uso conforme a las normas vigentes.\r\n\r\n" +
        "Exención de responsabilidad: el uso es por cuenta y riesgo propios y sin garantía.\r\n\r\n" +
        "Protección del equipo: el servicio de repetidor supone tiempos largos de transmisión (un ciclo de trabajo alto). El funcionamiento continuo a mucha potencia puede sobrecalentar y dañar la etapa final del FT-847. Reduzca la potencia (por ejemplo 25 W como máximo), procure refrigeración y supervise el uso; use ocupado máx. y apagar tras.\r\n\r\n" +
        "Exposición a campos: el operador debe cumplir las normas que protegen a las personas frente a los campos electromagnéticos. En Alemania es el reglamento del procedimiento de comprobación para limitar los campos electromagnéticos (BEMFV), incluida la declaración de instalaciones fijas de radioaficionado ante la Agencia Federal de Redes (Bundesnetzagentur, BNetzA). La transmisión continua aumenta la exposición; vuelva a valorar las distancias de seguridad.\r\n\r\n" +
        "Persona responsable:\r\nMax Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// Brazilian Portuguese setup steps for UiLanguage.PortugueseBrazil. The shut-down OFF option
    /// is written as DESL.
    /// </summary>
    public const string SetupStepsPortugueseBrazil =
        "FT-847 Crossband-Repeater\r\n\r\n1) Feche o silenciador.\r\n" +
        "2) Marque «FT-847 no modo SAT?». O programa liga o SAT e solta a COM de novo.\r\n" +
        "3) Ponha o menu 41 X-RPT em ON na mão no rádio e marque a caixa. O CAT não consegue ajustar o menu 41.\r\n" +
        "4) Coloque as duas frequências em FM.\r\n5) Ajuste VHF e UHF aqui.\r\n" +
        "6) Iniciar. A porta abre, CAT ON, depois o opcode 21 antes do opcode 11. O mesmo botão mostra depois Parar.\r\n" +
        "7) Parar encerra tudo: PTT OFF, SAT OFF, CAT OFF, COM livre, as duas marcas fora.\r\n\r\n" +
        "Ocupado máx.: 1 min, 3 min ou 5 min.\r\nDesligar após: DESL., 15 min, 30 min ou 60 min. DESL. não tem limite de tempo.\r\n" +
        "Se o transmissor ficar travado: tecla SAT, menu 41 em OFF, ou tirar a alimentação.";

    /// <summary>
    /// Brazilian Portuguese notice for UiLanguage.PortugueseBrazil, with the same sections and the
    /// contact block inline.
    /// </summary>
    public const string LegalNoticePortugueseBrazil =
        "Âmbito: República Federal da Alemanha. A versão em alemão é juridicamente vinculante e aplica-se exclusivamente o direito alemão.\r\n\r\n" +
        "Este programa é freeware. © LORDETEC 2026.\r\n\r\n" +
        "A distribuição só é permitida para fins não comerciais, somente sem alteração e com este aviso de copyright.\r\n\r\n" +
        "O repetidor crossband (X-RPT) só pode ser operado por radioamadores com licença de radioamador válida. Aplicam-se a lei alemã do radioamadorismo (Amateurfunkgesetz, AFuG) e o regulamento correspondente (Amateurfunkverordnung, AFuV). O operador é responsável pela operação de acordo com as regras vigentes.\r\n\r\n" +
        "Isenção de responsabilidade: o uso é por sua conta e risco e sem garantia.\r\n\r\n" +
        "Proteção do equipamento: a operação como repetidor significa tempos longos de transmissão (ciclo de trabalho alto). A operação contínua em alta potência pode superaquecer e danificar o estágio final do FT-847. Reduza a potência (por exemplo no máximo 25 W), garanta refrigeração e supervisione a operação; use ocupado máx. e desligar após.\r\n\r\n" +
        "Exposição a campos: o operador deve cumprir as regras que protegem as pessoas contra campos eletromagnéticos. Na Alemanha, é o regulamento do procedimento de comprovação para limitar campos eletromagnéticos (BEMFV), incluindo a declaração de instalações fixas de radioamador à Agência Federal de Redes (Bundesnetzagentur, BNetzA). A transmissão contínua aumenta a exposição; reavalie as distâncias de segurança.\r\n\r\n" +
        "Pessoa responsável:\r\nMax Mustermann\r\nBeispielweg 1\r\n12345 Musterstadt\r\nGERMANY\r\nE-Mail: kontakt@funk.example";

    /// <summary>
    /// Picks the setup text with a switch expression. The discard arm takes every value without its
    /// own arm, including a number cast to UiLanguage outside the defined members, so the method
    /// never throws and returns German in that case. For example, Steps(UiLanguage.French) returns
    /// SetupStepsFrench, and any UiLanguage member missing here gets SetupSteps.
    /// </summary>
    public static string Steps(UiLanguage language) =>
        language switch
        {
            UiLanguage.English => SetupStepsEnglish,
            UiLanguage.Japanese => SetupStepsJapanese,
            UiLanguage.Italian => SetupStepsItalian,
            UiLanguage.French => SetupStepsFrench,
            UiLanguage.Spanish => SetupStepsSpanish,
            UiLanguage.PortugueseBrazil => SetupStepsPortugueseBrazil,
            _ => SetupSteps,
        };

    /// <summary>
    /// Same mapping for the legal notice, with the same arms as Steps so that steps and notice
    /// appear in the same language; a language added to only one of the two switches falls back to
    /// German in the other.
    /// </summary>
    public static string Legal(UiLanguage language) =>
        language switch
        {
            UiLanguage.English => LegalNoticeEnglish,
            UiLanguage.Japanese => LegalNoticeJapanese,
            UiLanguage.Italian => LegalNoticeItalian,
            UiLanguage.French => LegalNoticeFrench,
            UiLanguage.Spanish => LegalNoticeSpanish,
            UiLanguage.PortugueseBrazil => LegalNoticePortugueseBrazil,
            _ => LegalNotice,
        };
}
