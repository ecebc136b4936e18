/*
 * Holds built-in help texts per language as read-only string dictionaries, all keyed by the same
 * fixed identifiers. Each public table is created once, during static initialization, by passing
 * 29 positional strings to Build. Build spreads them over 39 keys: it gives some texts to two keys
 * and merges two arguments into one entry. Because every table goes through Build, all of them
 * carry the same key set, so a caller can switch tables by language and look up the same key in
 * any of them. The Languages text is spliced into each table's final tip, so every language tip
 * names the same list.
 */
using System;
using System.Collections.Generic;

namespace Lordetec.Ft847.Settings;

/// <summary>
/// Built-in control help per language.
/// </summary>
public static partial class UiTipTables
{
    /// <summary>
    /// Shared list of language names, interpolated into the last argument of every table below so
    /// the language tip shows the same list whatever language is displayed. As a const it is fixed
    /// at compile time and needs no initialization before the tables, so field order does not
    /// matter for it. Editing it changes the language tip in every table at once. It is plain text
    /// only: it does not create a table or decide which tables exist.
    /// </summary>
    private const string Languages =
        "Deutsch, English, 日本語, Italiano, Français, Español, Português (Brasil)";

    /// <summary>
    /// Spreads 29 positional strings over 39 keys in a dictionary that compares keys ordinally, so
    /// lookups are case-sensitive and culture-independent. Eleven texts (port, baud, vhf, uhf,
    /// dwell, tail, debounce, settle, watch, busy, language) are stored under two keys each, such
    /// as portLabel and ports, so both keys return the same tip. Start and stop are joined with one
    /// space into run: start "A" and stop "B" give "A B", and a null part counts as empty. Every
    /// parameter is a string, so misordered arguments still compile but silently file tips under
    /// the wrong keys.
    /// </summary>
    private static Dictionary<string, string> Build(
        string title, string sat, string menu41, string port, string refresh,
        string baud, string vhf, string uhf, string fm, string dwell, string tail,
        string debounce, string settle, string watch, string busy, string remember,
        string xrptHint, string top, string showLog, string start, string stop,
        string info, string link, string direction, string rx, string tx,
        string fault, string log, string language) =>
        new(StringComparer.Ordinal)
        {
            ["title"] = title,
            ["sat"] = sat,
            ["menu41"] = menu41,
            ["portLabel"] = port,
            ["ports"] = port,
            ["refresh"] = refresh,
            ["baudLabel"] = baud,
            ["bauds"] = baud,
            ["vhfLabel"] = vhf,
            ["vhf"] = vhf,
            ["uhfLabel"] = uhf,
            ["uhf"] = uhf,
            ["fm"] = fm,
            ["dwellLabel"] = dwell,
            ["dwell"] = dwell,
            ["tailLabel"] = tail,
            ["tail"] = tail,
            ["debounceLabel"] = debounce,
            ["debounce"] = debounce,
            ["settleLabel"] = settle,
            ["settle"] = settle,
            ["watchLabel"] = watch,
            ["watch"] = watch,
            ["busyLabel"] = busy,
            ["busy"] = busy,
            ["remember"] = remember,
            ["xrptHint"] = xrptHint,
            ["top"] = top,
            ["showLog"] = showLog,
            ["run"] = start + " " + stop,
            ["info"] = info,
            ["link"] = link,
            ["direction"] = direction,
            ["rx"] = rx,
            ["tx"] = tx,
            ["faultLamp"] = fault,
            ["log"] = log,
            ["language"] = language,
            ["languageLabel"] = language,
        };

    /// <summary>
    /// Japanese tips, passed in Build's parameter order. The first nineteen arguments run from
    /// title to showLog. The twentieth and twenty-first are the start and stop texts, which end up
    /// joined under run. The next seven fill info, link, direction, rx, tx, fault and log, and the
    /// last is the language tip with Languages interpolated. Build joins start and stop with an
    /// ASCII space, so in the run entry the two Japanese passages are separated by that space even
    /// though the rest of the text uses full-width punctuation. The field is static readonly, so
    /// the reference is set once by the type initializer and cannot be reassigned.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> Japanese = Build(
        "FT-847 Crossband-Repeater。SATのチェックがSATをオンにします。メニュー41は手で設定します。CATではメニュー41を設定できません。",
        "チェックするとFT-847をSATモードにします。ポートを開き、CATオン、SATオン、CATオフ、ポートを再び放します。失敗するとチェックは外れ、障害ランプは点きません。チェックは保存しません。",
        "メニュー41 X-RPTを無線機で手でONにしたときにチェックします。CATではメニュー41を設定できません。この下の説明はSATのチェックが成功すると出ます。チェックは保存しません。",
        "シリアルCATポート。COM7は、存在するとき、または保存されていれば最初に選ばれます。一覧を開いてもポートは開きません。接続が開くのは、上の二つのチェックが入っているときだけです。",
        "ポート一覧を読み直します。すでに開いているポートはそのままです。",
        "メニュー37のボーレート: 4800、9600、57600だけ。最初の値は保存した速度、なければ57600。他の速度は試しません。回線は8N2、ハンドシェイクなし。DTRとRTSはオフのまま。",
        "VHF周波数。144 MHz以上146 MHz未満、10 Hz刻み。初期値145.325000。正しい新しい入力は保存リストに入ります。これは周波数Aです。最初は送信周波数、あとで入れ替わると受信周波数にもなります。",
        "UHF周波数。430 MHz以上440 MHz未満、10 Hz刻み。初期値433.325000。最初の入れ替えはここで受信し、VHFで送信します。正しい新しい入力は保存リストに入ります。",
        "モードFM。表示だけです。モード命令は送りません。両方の周波数は無線機側でFMにしてください。",
        "今の方向に留まる時間。周波数の組を書いたあと、および開始から最初の組の前は、この時間が終わるまで新しい周波数を書きません。その間、もう一方の周波数は聞こえません。状態を読むたびに確認します。約200 msにCATの待ちを加えた間隔です。規定: 3 s、1 s、500 ms。",
        "最後のビジー、またはF7が送信を示してからのハング時間。入れ替えはこの時間が過ぎるまで待ちます。開始の瞬間を最後のビジーとみなすので、最初の入れ替えも待ちます。0 msは追加のハングなし。状態を読むたびに確認します。",
        "スケルチのチャタリング除去。入れ替えの前に、スケルチが閉じ、F7が送信を示さない状態が少なくともこの時間続く必要があります。スケルチが開くと時間は最初から。プログラムの下限は100 ms。",
        "セット時間。オペコード21（送信周波数）とオペコード11（受信周波数）のあと、この時間は何も送らずに待ちます。そのあとE7とF7を読みます。スケルチが開いていればこの方向を保ちます。各CATブロックのあとの固定50 msではありません。",
        "停止まで。オフは時間制限のない連続運用です。15、30、60 minになると、停止と同じです。PTTオフだけで、SATはオンのまま。ビジー上限は別に働きます。無線機の送信時間制限ではありません。",
        "ビジー上限。スケルチが開いたまま、またはF7が送信を示したまま、この規定より長く続くと、停止と同じようにやめます。PTTオフだけで、SATはオンのまま、障害ランプが点きます。その前にスケルチが閉じれば時間は最初から。規定: 1分、3分、5分。初期値は1分。",
        "ポート、ボーレート、周波数、時間、この列のチェックをプログラムの横のsettings.jsonに保存します。SATモードとメニュー41のチェックは保存しません。このチェックが外れていると、終了時に残りは初期値に戻ります。言語はどちらでも保存します。",
        "メニュー41の X-RPT ON は手で設定してください。SATのチェックが成功すると表示され、外れると隠れます。",
        "このウィンドウを他のウィンドウより手前に保ちます。選択は保存します。",
        "イベントログをこのウィンドウの右に別窓で開きます。端をドラッグして大きさを変えます。その窓を閉じるとチェックが外れます。初期値はオフ。選択は保存します。",
        "開始には両方のチェックが要ります。無いと「SATモードとX-RPTにチェックは入っていますか?」と出ます。ポートが開き、CATオン、オペコード21をオペコード11より先に、そのあとレピーターが動きます。SATオンもPTTオンも送りません。",
        "停止はすべて終わります。PTTオフ（00 00 00 00 88）、SATオフ（8E）、CATオフ（80）、COM解放、両方のチェックが外れます。X-RPTはSATオフとともに切れます。障害ランプは点きません。送信が戻らないとき: SATボタン、メニュー41をオフ、または電源を切る。",
        "短い手順: まずスケルチを閉じ、SATのチェック（プログラムがSATをオンにする）、メニュー41 X-RPTを手でONにしてチェック、FM、周波数、開始。停止はCOMを放します。Legalで法的注意を開きます。",
        "緑: CATが動作している。赤: CAT接続がない。",
        "最後に指令した組。RX: UHF と TX: VHF が最初の方向で、そのあと入れ替わります。信号を受信して中継しているあいだ、RXは青、TXは赤、文字は白です。信号がなければ文字はそのままです。",
        "橙: レピーターが動作中で、E7のビット7がスケルチ開を示すとき。ビットはローアクティブ。それ以外は灰。",
        "赤: レピーターが動作中で、F7のビット7が送信を示すとき（ローアクティブ）、またはスケルチが開いているとき。メニュー41がそのとき送信します。文字は指令した組の送信バンドです。例: 送信: VHF。それ以外は送信だけで灰。",
        "赤: 回線が破棄されたとき、またはビジー上限や停止までなどで障害のためレピーターが止まったとき。停止と切断ではこのランプは点きません。",
        "最新のメモとCAT行。保存した時間を最も近い規定値に合わせたことも含みます。",
        $"表示言語: {Languages}。ラベル、説明、情報、Legalがすぐに変わります。設定を保存がオフでも言語は保存します。ウィンドウの題名はFT-847 Crossband-Repeaterのまま。ログのCAT行はドイツ語のままです。");

    /// <summary>
    /// Italian tips in the same 29-argument order. As a worked lookup, Italian["bauds"] and
    /// Italian["baudLabel"] both return the sixth argument, the text that begins "Velocità del menu
    /// 37", because Build stores that one string under both keys. Lookups must use the exact key
    /// spelling. With ordinal comparison, "Run" or "BAUDS" is not found, and the indexer of
    /// IReadOnlyDictionary then throws KeyNotFoundException. TryGetValue instead returns false for
    /// a missing key, so a caller that may ask for unknown keys should use that.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> Italian = Build(
        "FT-847 Crossband-Repeater. Il programma non accende da solo il modo SAT né il menu 41. Il CAT non può impostare il menu 41.",
        "La spunta mette l'FT-847 in modo SAT: porta aperta, CAT ON, SAT ON, CAT OFF, porta di nuovo libera. Se fallisce, la spunta si toglie e la spia Guasto resta spenta. La spunta non viene salvata.",
        "Spuntare quando il menu 41 X-RPT è stato messo su ON a mano sulla radio. Il CAT non può impostare il menu 41. Il suggerimento sotto appare dopo il SAT. La spunta non viene salvata.",
        "Porta seriale CAT. COM7 è preselezionata se è presente o se è stata salvata. Aprire l'elenco non apre la porta. Connetti la apre solo se entrambe le spunte sopra sono messe.",
        "Rilegge l'elenco delle porte. Una porta già aperta resta aperta.",
        "Velocità del menu 37: solo 4800, 9600 o 57600. La preselezione è la velocità salvata, altrimenti 57600. Altre velocità non si provano. Linea 8N2, senza handshake. DTR e RTS restano spenti.",
        "Frequenza VHF da 144 MHz fino a, ma non compresi, 146 MHz, a passi di 10 Hz. Predefinita 145.325000. Un valore nuovo valido entra nell'elenco salvato. È la frequenza A: prima la frequenza di trasmissione, e in uno scambio successivo anche quella di ricezione.",
        "Frequenza UHF da 430 MHz fino a, ma non compresi, 440 MHz, a passi di 10 Hz. Predefinita 433.325000. Il primo scambio ascolta qui e trasmette in VHF. Un valore nuovo valido entra nell'elenco salvato.",
        "Modo FM, solo indicazione. Non esce alcun comando di modo. Entrambe le frequenze devono essere in FM sulla radio.",
        "Permanenza sulla direzione attuale. Dopo una coppia di frequenze scritta, e prima della prima coppia da Avvio, il programma non scrive una frequenza nuova finché questo tempo non è passato. L'altra frequenza non si sente. Controllato a ogni lettura di stato, circa ogni 200 ms più le pause CAT. Valori: 3 s, 1 s e 500 ms.",
        "Coda dall'ultimo occupato, o dalla trasmissione indicata da F7. Uno scambio aspetta che questo tempo sia passato. All'avvio l'istante di avvio conta come ultimo occupato, quindi anche il primo scambio aspetta. 0 ms significa nessuna coda aggiuntiva. Controllato a ogni lettura di stato.",
        "Antirimbalzo dello squelch. Lo squelch deve restare chiuso e F7 non deve indicare trasmissione, almeno per questo tempo, prima di uno scambio. Se lo squelch si apre, il tempo ricomincia. Limite inferiore nel programma: 100 ms.",
        "Tempo di assestamento. Dopo l'opcode 21 (frequenza di trasmissione) e l'opcode 11 (frequenza di ricezione) il programma aspetta questo tempo e non invia nulla. Poi legge E7 e F7. Se lo squelch è aperto, questa direzione resta. Non è la pausa fissa di 50 ms dopo ogni blocco CAT.",
        "Spegnimento. OFF significa funzionamento continuo senza limite di tempo. A 15, 30 o 60 min vale come Stop: solo PTT OFF, il SAT resta acceso. Il limite di occupato resta attivo per conto suo. Non è un tempo massimo di trasmissione nella radio.",
        "Occupato massimo. Se lo squelch resta aperto senza interruzione, o F7 indica trasmissione senza interruzione, più a lungo di questo valore, il programma si ferma come con Stop: solo PTT OFF, il SAT resta acceso e la spia Guasto si accende. Se lo squelch si chiude prima, il tempo ricomincia. Valori: 1 min, 3 min e 5 min. Il predefinito è 1 min.",
        "Salva porta, velocità, frequenze, tempi e le caselle di questa colonna in settings.json accanto al programma. Le spunte modo SAT e menu 41 non vengono mai salvate. Se questa casella è vuota, alla chiusura il resto torna ai valori predefiniti. La lingua viene salvata in ogni caso.",
        "X-RPT ON nel menu 41 va impostato a mano. Il suggerimento appare dopo la spunta SAT e sparisce quando si toglie.",
        "Tiene questa finestra sopra le altre. La scelta viene salvata.",
        "Apre il registro in una finestra propria a destra di questa. Si ridimensiona trascinando il bordo. Chiuderla toglie la spunta. Il predefinito è spento. La scelta viene salvata.",
        "Avvio richiede entrambe le spunte, altrimenti compare «Modo SAT e X-RPT spuntati?». La porta si apre, CAT ON, poi l'opcode 21 prima dell'opcode 11, e il ripetitore parte. Nessun SAT ON e nessun PTT ON.",
        "Stop chiude tutto: PTT OFF (00 00 00 00 88), SAT OFF (8E), CAT OFF (80), COM libera, entrambe le spunte via. X-RPT si spegne con SAT OFF. La spia Guasto resta spenta. Se il trasmettitore resta inserito: tasto SAT, menu 41 su OFF, oppure togliere l'alimentazione.",
        "Guida breve: prima chiudere lo squelch, poi la spunta SAT (il programma accende il SAT), poi menu 41 X-RPT su ON a mano e la spunta, poi FM, le frequenze e Avvio. Stop libera la COM. Legal apre l'avviso legale.",
        "Verde quando il CAT funziona. Rosso se non c'è connessione CAT.",
        "L'ultima coppia comandata. RX: UHF e TX: VHF è la prima direzione, poi si scambia. Mentre arriva un segnale e il ripetitore trasmette, RX è blu e TX è rosso, con testo bianco. Senza segnale il testo resta normale.",
        "Arancione quando il ripetitore è in funzione e il bit 7 di E7 segnala lo squelch aperto. Il bit è attivo basso. Altrimenti grigio.",
        "Rosso quando il ripetitore è in funzione e il bit 7 di F7 segnala trasmissione (attivo basso), oppure lo squelch è aperto, perché allora il menu 41 trasmette. Il testo indica la banda di trasmissione della coppia comandata, per esempio Trasmissione: VHF. Altrimenti solo Trasmissione, e la spia è grigia.",
        "Rosso quando il collegamento è stato scartato o il ripetitore si è fermato per un guasto, per esempio per occupato massimo o spegnimento. Stop e Disconnetti non accendono questa spia.",
        "Ultime note e righe CAT, compreso quando un tempo salvato è stato portato al valore più vicino.",
        $"Lingua dell'interfaccia: {Languages}. Etichette, suggerimenti, Info e Legal cambiano subito. La scelta viene salvata anche se Ricorda impostazioni è spento. Il titolo della finestra resta FT-847 Crossband-Repeater. Le righe CAT nel registro restano in tedesco.");

    /// <summary>
    /// French tips in Build's order. French["run"] is a single string: the twentieth argument (the
    /// text that begins "Marche exige"), one space, then the twenty-first (the text that begins
    /// "Stop termine tout"). No separate start or stop key exists, so each language's start and
    /// stop texts can only be shown together. Replacing a tip means editing the argument at its
    /// position here. Inserting or removing an argument changes the arity, and the call then fails
    /// to compile. Swapping two neighbouring arguments goes unnoticed by the compiler.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> French = Build(
        "FT-847 Crossband-Repeater. Le programme n'active pas tout seul le mode SAT ni le menu 41. Le CAT ne peut pas régler le menu 41.",
        "La case met le FT-847 en mode SAT : port ouvert, CAT ON, SAT ON, CAT OFF, port de nouveau libre. En cas d'échec la case se vide et le voyant Défaut reste éteint. La case n'est pas enregistrée.",
        "Cocher quand le menu 41 X-RPT a été mis sur ON à la main sur la radio. Le CAT ne peut pas régler le menu 41. L'info en dessous apparaît après le SAT. La case n'est pas enregistrée.",
        "Port série CAT. COM7 est présélectionné s'il est présent ou s'il a été enregistré. Ouvrir la liste n'ouvre pas le port. Connecter l'ouvre seulement si les deux cases du haut sont cochées.",
        "Relit la liste des ports. Un port déjà ouvert reste ouvert.",
        "Débit du menu 37 : 4800, 9600 ou 57600 seulement. La présélection est le débit enregistré, sinon 57600. Les autres débits ne sont pas essayés. Ligne 8N2, sans handshake. DTR et RTS restent coupés.",
        "Fréquence VHF de 144 MHz jusqu'à, mais sans atteindre, 146 MHz, par pas de 10 Hz. Valeur de départ 145.325000. Une saisie nouvelle valide entre dans la liste enregistrée. C'est la fréquence A : d'abord la fréquence d'émission, et lors d'un échange suivant aussi la fréquence de réception.",
        "Fréquence UHF de 430 MHz jusqu'à, mais sans atteindre, 440 MHz, par pas de 10 Hz. Valeur de départ 433.325000. Le premier échange écoute ici et émet en VHF. Une saisie nouvelle valide entre dans la liste enregistrée.",
        "Mode FM, affichage seulement. Aucun ordre de mode n'est envoyé. Les deux fréquences doivent être en FM sur la radio.",
        "Maintien sur la direction actuelle. Après une paire de fréquences écrite, et avant la première paire depuis Marche, le programme n'écrit pas de nouvelle fréquence tant que ce temps n'est pas écoulé. L'autre fréquence n'est pas entendue. Vérifié à chaque lecture d'état, environ toutes les 200 ms plus les pauses CAT. Valeurs : 3 s, 1 s et 500 ms.",
        "Retenue depuis le dernier occupé, ou depuis l'émission indiquée par F7. Un échange attend que ce temps soit passé. Au démarrage, l'instant de marche compte comme dernier occupé, donc le premier échange attend aussi. 0 ms signifie aucune retenue en plus. Vérifié à chaque lecture d'état.",
        "Anti-rebond du squelch. Le squelch doit rester fermé et F7 ne doit pas indiquer d'émission, au moins pendant ce temps, avant un échange. Si le squelch s'ouvre, le temps repart de zéro. Limite basse dans le programme : 100 ms.",
        "Temps de stabilisation. Après l'opcode 21 (fréquence d'émission) et l'opcode 11 (fréquence de réception), le programme attend ce temps et n'envoie rien. Il lit ensuite E7 et F7. Si le squelch est ouvert, cette direction est gardée. Ce n'est pas la pause fixe de 50 ms après chaque bloc CAT.",
        "Arrêt après. ARRÊT signifie un fonctionnement continu sans limite de temps. À 15, 30 ou 60 min, c'est comme Stop : PTT OFF seulement, le SAT reste actif. La limite d'occupé reste active de son côté. Ce n'est pas une temporisation d'émission dans la radio.",
        "Occupé maximum. Si le squelch reste ouvert sans interruption, ou si F7 indique l'émission sans interruption, plus longtemps que cette valeur, le programme s'arrête comme Stop : PTT OFF seulement, le SAT reste actif et le voyant Défaut s'allume. Si le squelch se ferme avant, le temps repart. Valeurs : 1 min, 3 min et 5 min. La valeur de départ est 1 min.",
        "Enregistre le port, le débit, les fréquences, les temps et les cases de cette colonne dans settings.json à côté du programme. Les cases mode SAT et menu 41 ne sont jamais enregistrées. Si cette case est vide, la fermeture remet le reste aux valeurs de départ. La langue est enregistrée dans tous les cas.",
        "X-RPT ON dans le menu 41 doit être réglé à la main. L'info apparaît après la case SAT et disparaît quand elle est vidée.",
        "Garde cette fenêtre au-dessus des autres. Le choix est enregistré.",
        "Ouvre le journal dans une fenêtre à droite de celle-ci. Tirez le bord pour la redimensionner. La fermer décoche la case. La valeur de départ est caché. Le choix est enregistré.",
        "Marche exige les deux cases, sinon « Mode SAT et X-RPT cochés ? » apparaît. Le port s'ouvre, CAT ON, puis l'opcode 21 avant l'opcode 11, et le relais tourne. Pas de SAT ON ni de PTT ON.",
        "Stop termine tout : PTT OFF (00 00 00 00 88), SAT OFF (8E), CAT OFF (80), COM libéré, les deux cases vidées. X-RPT s'éteint avec SAT OFF. Le voyant Défaut reste éteint. Si l'émetteur reste collé : touche SAT, menu 41 sur OFF, ou couper l'alimentation.",
        "Guide court : fermer d'abord le squelch, puis la case SAT (le programme active le SAT), puis menu 41 X-RPT sur ON à la main et la case, puis FM, les fréquences et Marche. Stop libère le COM. Legal ouvre l'avis juridique.",
        "Vert quand le CAT fonctionne. Rouge sans connexion CAT.",
        "La dernière paire commandée. RX : UHF et TX : VHF est la première direction, puis elle s'échange. Pendant qu'un signal est reçu et que le relais émet, RX est bleu et TX est rouge, en blanc. Sans signal le texte reste normal.",
        "Orange quand le relais tourne et que le bit 7 de E7 signale un squelch ouvert. Le bit est actif à l'état bas. Sinon gris.",
        "Rouge quand le relais tourne et que le bit 7 de F7 signale l'émission (actif à l'état bas), ou que le squelch est ouvert, parce que le menu 41 émet alors. Le texte nomme la bande d'émission de la paire commandée, par exemple Émission : VHF. Sinon seulement Émission, et le voyant est gris.",
        "Rouge quand la liaison a été abandonnée ou que le relais s'est arrêté à cause d'un défaut, par exemple occupé maximum ou arrêt après. Stop et Déconnecter n'allument pas ce voyant.",
        "Dernières notes et lignes CAT, y compris quand une durée enregistrée a été ramenée à la valeur la plus proche.",
        $"Langue de l'interface : {Languages}. Les libellés, les infos, Info et Legal changent tout de suite. Le choix est enregistré même si Mémoriser les réglages est décoché. Le titre de la fenêtre reste FT-847 Crossband-Repeater. Les lignes CAT du journal restent en allemand.");

    /// <summary>
    /// Spanish tips, built the same way as the other tables. The declared type exposes only read
    /// members, so code that holds this field through that type looks tips up and cannot add keys.
    /// Adding a key for every language needs three steps: a new Build parameter, a new dictionary
    /// entry using it, and a new argument at the same position in every table's call. A call that
    /// is left out no longer matches Build's parameter count and fails to compile. This table reads
    /// only Build and the Languages const, so its place among the static fields does not affect its
    /// contents.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> Spanish = Build(
        "FT-847 Crossband-Repeater. El programa no activa solo el modo SAT ni el menú 41. El CAT no puede ajustar el menú 41.",
        "La marca pone el FT-847 en modo SAT: puerto abierto, CAT ON, SAT ON, CAT OFF y puerto libre otra vez. Si falla, la marca se quita y el piloto Fallo sigue apagado. La marca no se guarda.",
        "Márquelo cuando haya puesto el menú 41 X-RPT en ON a mano en el equipo. El CAT no puede ajustar el menú 41. El aviso de debajo aparece tras el SAT. La marca no se guarda.",
        "Puerto serie CAT. COM7 queda preseleccionado si está presente o si se guardó. Abrir la lista no abre el puerto. Conectar lo abre solo si las dos marcas de arriba están puestas.",
        "Vuelve a leer la lista de puertos. Un puerto ya abierto sigue abierto.",
        "Velocidad del menú 37: solo 4800, 9600 o 57600. La preselección es la velocidad guardada; si no, 57600. No se prueban otras velocidades. Línea 8N2, sin handshake. DTR y RTS siguen apagados.",
        "Frecuencia VHF desde 144 MHz hasta, sin llegar a, 146 MHz, en pasos de 10 Hz. Valor inicial 145.325000. Una entrada nueva válida entra en la lista guardada. Es la frecuencia A: primero la de transmisión y, en un cambio posterior, también la de recepción.",
        "Frecuencia UHF desde 430 MHz hasta, sin llegar a, 440 MHz, en pasos de 10 Hz. Valor inicial 433.325000. El primer cambio escucha aquí y transmite en VHF. Una entrada nueva válida entra en la lista guardada.",
        "Modo FM, solo indicación. No sale ninguna orden de modo. Las dos frecuencias deben estar en FM en el equipo.",
        "Espera en la dirección actual. Después de escribir un par de frecuencias, y antes del primer par desde Arranque, el programa no escribe una frecuencia nueva hasta que pase este tiempo. La otra frecuencia no se oye. Se comprueba en cada lectura de estado, unos 200 ms más las pausas CAT. Valores: 3 s, 1 s y 500 ms.",
        "Cola desde el último ocupado, o desde la transmisión que indica F7. Un cambio espera a que pase este tiempo. Al arrancar, el instante de arranque cuenta como último ocupado, así que el primer cambio también espera. 0 ms significa que no hay cola extra. Se comprueba en cada lectura de estado.",
        "Antirebote del silenciador. El silenciador debe seguir cerrado y F7 no debe indicar transmisión, al menos durante este tiempo, antes de un cambio. Si el silenciador se abre, el tiempo empieza de nuevo. Límite inferior en el programa: 100 ms.",
        "Tiempo de asentamiento. Tras el opcode 21 (frecuencia de transmisión) y el opcode 11 (frecuencia de recepción) el programa espera este tiempo y no envía nada. Después lee E7 y F7. Si el silenciador está abierto, se mantiene esta dirección. No es la pausa fija de 50 ms después de cada bloque CAT.",
        "Apagar tras. OFF significa funcionamiento continuo sin límite de tiempo. A los 15, 30 o 60 min ocurre lo mismo que Parar: solo PTT OFF, y el SAT sigue activo. El límite de ocupado sigue activo por su cuenta. No es un temporizador de transmisión del equipo.",
        "Ocupado máximo. Si el silenciador sigue abierto sin interrupción, o F7 indica transmisión sin interrupción, más tiempo que este valor, el programa para como Parar: solo PTT OFF, el SAT sigue activo y se enciende el piloto Fallo. Si el silenciador se cierra antes, el tiempo empieza de nuevo. Valores: 1 min, 3 min y 5 min. El valor inicial es 1 min.",
        "Guarda el puerto, la velocidad, las frecuencias, los tiempos y las casillas de esta columna en settings.json junto al programa. Las marcas de modo SAT y menú 41 no se guardan nunca. Si esta casilla está vacía, al cerrar el resto vuelve a los valores iniciales. El idioma se guarda de todos modos.",
        "X-RPT ON en el menú 41 hay que ponerlo a mano. El aviso aparece tras la marca SAT y se oculta cuando se quita.",
        "Mantiene esta ventana por encima de las demás. La elección se guarda.",
        "Abre el registro en una ventana propia a la derecha de esta. Arrastre el borde para cambiar el tamaño. Cerrarla quita la marca. El valor inicial es oculto. La elección se guarda.",
        "Arranque exige las dos marcas; si no, aparece «¿Modo SAT y X-RPT marcados?». El puerto se abre, CAT ON, luego el opcode 21 antes del opcode 11, y el repetidor funciona. Ni SAT ON ni PTT ON.",
        "Parar termina todo: PTT OFF (00 00 00 00 88), SAT OFF (8E), CAT OFF (80), COM libre, las dos marcas fuera. X-RPT se apaga con SAT OFF. El piloto Fallo sigue apagado. Si el transmisor se queda enganchado: tecla SAT, menú 41 en OFF, o quitar la alimentación.",
        "Guía corta: primero cerrar el silenciador, luego la marca SAT (el programa activa el SAT), luego menú 41 X-RPT en ON a mano y la marca, luego FM, las frecuencias y Arranque. Parar suelta el COM. Legal abre el aviso legal.",
        "Verde cuando el CAT funciona. Rojo si no hay conexión CAT.",
        "El último par ordenado. RX: UHF y TX: VHF es la primera dirección; después se intercambia. Mientras se recibe una señal y el repetidor transmite, RX va en azul y TX en rojo, con texto blanco. Sin señal el texto queda normal.",
        "Naranja cuando el repetidor está en marcha y el bit 7 de E7 indica silenciador abierto. El bit es activo en bajo. Si no, gris.",
        "Rojo cuando el repetidor está en marcha y el bit 7 de F7 indica transmisión (activo en bajo), o el silenciador está abierto, porque entonces el menú 41 transmite. El texto nombra la banda de transmisión del par ordenado, por ejemplo Transmisión: VHF. Si no, solo Transmisión, y el piloto está gris.",
        "Rojo cuando el enlace se ha descartado o el repetidor se paró por un fallo, por ejemplo por ocupado máximo o apagar tras. Parar y Desconectar no encienden este piloto.",
        "Últimas notas y líneas CAT, incluido cuando un tiempo guardado se llevó al valor más cercano.",
        $"Idioma de la interfaz: {Languages}. Los rótulos, los avisos, Info y Legal cambian al momento. La elección se guarda aunque Recordar ajustes esté apagado. El título de la ventana sigue siendo FT-847 Crossband-Repeater. Las líneas CAT del registro siguen en alemán.");

    /// <summary>
    /// Brazilian Portuguese tips, following Build's order like the tables above. The final argument
    /// is an interpolated string. Its only hole is the Languages const, and it is evaluated once
    /// when the field is initialized. Build stores that result under both language and
    /// languageLabel, so either key returns the full sentence with the language list inserted. As
    /// in every table, the eleventh argument fills tail and tailLabel and the twelfth fills
    /// debounce and debounceLabel. A tip edited in one language does not change the matching tip in
    /// any other table.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> PortugueseBrazil = Build(
        "FT-847 Crossband-Repeater. O programa não liga sozinho o modo SAT nem o menu 41. O CAT não consegue ajustar o menu 41.",
        "A marca põe o FT-847 no modo SAT: porta aberta, CAT ON, SAT ON, CAT OFF e a porta livre de novo. Se falhar, a marca sai e a lâmpada Falha continua apagada. A marca não é salva.",
        "Marque quando tiver posto o menu 41 X-RPT em ON na mão no rádio. O CAT não consegue ajustar o menu 41. O aviso embaixo aparece depois do SAT. A marca não é salva.",
        "Porta serial CAT. COM7 fica pré-selecionada se estiver presente ou se foi salva. Abrir a lista não abre a porta. Conectar abre a porta só quando as duas marcas de cima estão marcadas.",
        "Lê de novo a lista de portas. Uma porta já aberta continua aberta.",
        "Velocidade do menu 37: só 4800, 9600 ou 57600. A pré-seleção é a velocidade salva; se não houver, 57600. Outras velocidades não são tentadas. Linha 8N2, sem handshake. DTR e RTS ficam desligados.",
        "Frequência VHF de 144 MHz até, sem incluir, 146 MHz, em passos de 10 Hz. Padrão 145.325000. Uma entrada nova válida entra na lista salva. É a frequência A: primeiro a de transmissão e, numa troca seguinte, também a de recepção.",
        "Frequência UHF de 430 MHz até, sem incluir, 440 MHz, em passos de 10 Hz. Padrão 433.325000. A primeira troca escuta aqui e transmite em VHF. Uma entrada nova válida entra na lista salva.",
        "Modo FM, só indicação. Nenhum comando de modo é enviado. As duas frequências precisam estar em FM no rádio.",
        "Permanência na direção atual. Depois de um par de frequências gravado, e antes do primeiro par a partir de Iniciar, o programa não grava frequência nova até este tempo acabar. A outra frequência não é ouvida. Conferido a cada leitura de estado, cerca de 200 ms mais as pausas CAT. Valores: 3 s, 1 s e 500 ms.",
        "Retardo desde o último ocupado, ou desde a transmissão indicada por F7. Uma troca espera este tempo passar. No início, o instante de início conta como último ocupado, então a primeira troca também espera. 0 ms significa nenhum retardo extra. Conferido a cada leitura de estado.",
        "Antirrepique do silenciador. O silenciador precisa ficar fechado e F7 não pode indicar transmissão, pelo menos por este tempo, antes de uma troca. Se o silenciador abrir, o tempo recomeça. Limite inferior no programa: 100 ms.",
        "Tempo de ajuste. Depois do opcode 21 (frequência de transmissão) e do opcode 11 (frequência de recepção) o programa espera este tempo e não envia nada. Depois lê E7 e F7. Se o silenciador estiver aberto, esta direção fica. Não é a pausa fixa de 50 ms depois de cada bloco CAT.",
        "Desligar após. DESL. significa operação contínua sem limite de tempo. Em 15, 30 ou 60 min vale o mesmo que Parar: só PTT OFF, e o SAT continua ligado. O limite de ocupado continua ativo por conta própria. Não é um temporizador de transmissão no rádio.",
        "Ocupado máximo. Se o silenciador ficar aberto sem interrupção, ou F7 indicar transmissão sem interrupção, por mais tempo que este valor, o programa para como Parar: só PTT OFF, o SAT continua ligado e a lâmpada Falha acende. Se o silenciador fechar antes, o tempo recomeça. Valores: 1 min, 3 min e 5 min. O padrão é 1 min.",
        "Salva a porta, a velocidade, as frequências, os tempos e as caixas desta coluna em settings.json ao lado do programa. As marcas de modo SAT e menu 41 nunca são salvas. Se esta caixa estiver vazia, ao fechar o resto volta aos padrões. O idioma é salvo de qualquer forma.",
        "X-RPT ON no menu 41 precisa ser ligado manualmente. O aviso aparece depois da marca SAT e some quando ela sai.",
        "Mantém esta janela à frente das outras. A escolha é salva.",
        "Abre o registro numa janela própria à direita desta. Arraste a borda para mudar o tamanho. Fechar essa janela tira a marca. O padrão é escondido. A escolha é salva.",
        "Iniciar exige as duas marcas; senão aparece «Modo SAT e X-RPT marcados?». A porta abre, CAT ON, depois o opcode 21 antes do opcode 11, e o repetidor roda. Sem SAT ON e sem PTT ON.",
        "Parar encerra tudo: PTT OFF (00 00 00 00 88), SAT OFF (8E), CAT OFF (80), COM livre, as duas marcas fora. O X-RPT desliga com SAT OFF. A lâmpada Falha continua apagada. Se o transmissor ficar travado: tecla SAT, menu 41 em OFF, ou tirar a alimentação.",
        "Guia curto: primeiro feche o silenciador, depois a marca SAT (o programa liga o SAT), depois menu 41 X-RPT em ON na mão e a marca, depois FM, as frequências e Iniciar. Parar solta a COM. Legal abre o aviso legal.",
        "Verde quando o CAT funciona. Vermelho sem conexão CAT.",
        "O último par comandado. RX: UHF e TX: VHF é a primeira direção; depois troca. Enquanto um sinal é recebido e o repetidor transmite, RX fica azul e TX vermelho, com texto branco. Sem sinal o texto fica normal.",
        "Laranja quando o repetidor está rodando e o bit 7 de E7 indica silenciador aberto. O bit é ativo em baixo. Caso contrário, cinza.",
        "Vermelho quando o repetidor está rodando e o bit 7 de F7 indica transmissão (ativo em baixo), ou o silenciador está aberto, porque então o menu 41 transmite. O texto mostra a faixa de transmissão do par comandado, por exemplo Transmissão: VHF. Caso contrário só Transmissão, e a lâmpada fica cinza.",
        "Vermelho quando o enlace foi descartado ou o repetidor parou por uma falha, por exemplo pelo ocupado máximo ou desligar após. Parar e Desconectar não acendem esta lâmpada.",
        "Últimas notas e linhas CAT, inclusive quando um tempo salvo foi levado ao valor mais próximo.",
        $"Idioma da interface: {Languages}. Rótulos, dicas, Info e Legal mudam na hora. A escolha é salva mesmo com Lembrar ajustes desmarcado. O título da janela continua FT-847 Crossband-Repeater. As linhas CAT do registro continuam em alemão.");
}
