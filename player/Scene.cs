// The engine's part for the console player: builds the game's scene, calls Start and then Update
// on its scripts frame by frame, turns commands into button presses and prints the screen.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the four scripts and a record of what showed while the frames of the last run played.
/// screen() reads both, so it is accurate only after run(). start() and press() each call run() for
/// that reason.
/// </summary>
public class Scene
{
    public Language language = new Language();
    public Manager manager = new Manager();
    public Menu menu = new Menu();
    public AudioCtrl audioCtrl = new AudioCtrl();

    // What showed while the frames ran since the last press: each message line's texts, the lit
    // prize rows, the win banner.
    List<string>[] seenLines = new List<string>[5];
    /// <summary>
    /// There is one flag for each prize-table background, and it is OR'ed over every frame. A row
    /// that is on at any frame of the run counts as lit, even if it is off when the run ends. The
    /// 10 matches the default that size() gives prizeTableBack.
    /// </summary>
    bool[] seenLit = new bool[10];
    bool seenWin;

    public Scene()
    {
        // Must come before the wiring below. Lines such as language.txtPrize and manager.scrMenu
        // read objects that fill creates.
        foreach (MonoBehaviour script in scripts())
            fill(script);
        // Objects that the scene shares between its scripts.
        manager.language = language;
        manager.menu = menu;
        manager.audioCtrl = audioCtrl;
        // Hands over the array itself, so texts written into language.txtPrize show through
        // manager.prizeName.
        manager.prizeName = language.txtPrize;
        menu.manager = manager;
        menu.audiCtrl = audioCtrl;
        // Menu and manager get the very same screen objects, so a SetActive by either script is
        // seen by the other and by buttons() and screen().
        menu.scrMenu = manager.scrMenu;
        menu.scrGame = manager.scrGame;
        menu.logo.text = "VIDEO POKER";
        // The double-up layouts and win banners are closed until the game opens them.
        foreach (GameObject o in new GameObject[] { manager.doubleGroup, manager.doubleGame,
                                                    manager.doubleWin, manager.doubleWin2 })
            o.SetActive(false);
    }

    MonoBehaviour[] scripts()
    {
        // This order is the order in which Start and Update are sent: language first, menu last.
        return new MonoBehaviour[] { language, audioCtrl, manager, menu };
    }

    /// <summary>
    /// Gives every engine field of a script an object of its own, named after the field, and each
    /// array the size that the scripts index it by.
    /// </summary>
    static void fill(MonoBehaviour script)
    {
        // Only public fields are listed. MonoBehaviour-typed fields are skipped so that the
        // constructor's wiring sets them, and fields of other types, such as strings or numbers,
        // are left as they are.
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(MonoBehaviour).IsAssignableFrom(t))
                continue;
            if (!f.FieldType.IsArray)
            {
                f.SetValue(script, make(t, f.Name));
                continue;
            }
            // For example, msgLines gets five Text objects named msgLines0 to msgLines4, and an
            // unlisted array such as prizeTableBack gets ten.
            Array a = Array.CreateInstance(t, size(f.Name));
            for (int i = 0; i < a.Length; i++)
                a.SetValue(make(t, f.Name + i), i);
            f.SetValue(script, a);
        }
    }

    static object make(Type t, string name)
    {
        // A component made here carries its own new gameObject, so each text or image has an
        // active flag of its own.
        UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
        o.name = name;
        return o;
    }

    static int size(string field)
    {
        switch (field)
        {
            case "buttons":
                return 4;
            case "msgLines":
            case "cardHand":
            case "holdHand":
            case "txtHelp":
            case "txtBuyButtons":
                return 5;
            case "doubleCards":
                return Poker.DOUBLE_CARDS;
            case "doubleCards2":
                // One for each card a 52-card deck holds.
                return 52;
            default:
                // The prize table and help rows: Language writes 10.
                return 10;
        }
    }

    public void start()
    {
        foreach (MonoBehaviour script in scripts())
            script.SendMessage("Start");
        run();
    }

    /// <summary>
    /// Six seconds of frames at 30 a second: the cards finish turning and the messages blink.
    /// </summary>
    public void run()
    {
        // Cleared on each run, so the record covers only the frames since the latest press.
        for (int i = 0; i < 5; i++)
            seenLines[i] = new List<string>();
        Array.Clear(seenLit);
        seenWin = false;
        // The step is fixed, so 180 frames are six seconds of game time, however fast they
        // actually run.
        Time.deltaTime = 1 / 30f;
        for (int frame = 0; frame < 180; frame++)
        {
            foreach (MonoBehaviour script in scripts())
                script.SendMessage("Update");
            for (int i = 0; i < 5; i++)
            {
                string line = manager.msgLines[i].text.Trim();
                // Trimming and skipping repeats turn a message that blinks between text and blank
                // into one entry. Different texts on one line are kept in the order they appeared:
                // "A", then "B", prints as "A / B".
                if ((line.Length > 0) && !seenLines[i].Contains(line))
                    seenLines[i].Add(line);
            }
            for (int i = 0; i < seenLit.Length; i++)
                seenLit[i] |= manager.prizeTableBack[i].gameObject.activeSelf;
            seenWin |= manager.doubleWin.activeSelf || manager.doubleWin2.activeSelf;
        }
    }

    /// <summary>
    /// The buttons of the screen that is up, by the names a player types.
    /// </summary>
    Dictionary<string, Action> buttons()
    {
        Dictionary<string, Action> b = new Dictionary<string, Action>();
        // The game screen is checked first, so the menu branches apply only while scrGame is off.
        // Several typed names reach the same handler.
        if (manager.scrGame.activeSelf)
        {
            b["bet"] = manager.onClickBet;
            b["red"] = b["bigger"] = b["pay"] = manager.onClickPay;
            b["black"] = b["lower"] = b["double"] = manager.onClickDouble;
            b["change"] = b["play"] = manager.onClickDraw;
            for (int i = 0; i < 5; i++)
            {
                // A copy is captured because a lambda capturing the for variable itself would read
                // its final value, 5, for every card. Command "1" holds card 0.
                int card = i;
                b[(i + 1).ToString()] = () => manager.onClickHold(card);
            }
            b["menu"] = manager.onClickMenu;
        }
        else if (menu.menuMain.activeSelf)
        {
            b["play"] = menu.onClickPlay;
            b["credits"] = menu.onClickCredit;
            b["help"] = menu.onClickHelp;
            b["games"] = menu.onMoreGamesClick;
            b["follow"] = menu.onFollowUsClick;
        }
        else if (menu.menuCredit.activeSelf)
        {
            b["daily"] = menu.onClickDaily;
            b["video"] = menu.onClickVideo;
            for (int i = 0; i < 5; i++)
            {
                int idx = i;
                b["buy" + (i + 1)] = () => menu.onClickBuy(idx);
            }
        }
        else if (menu.menuHelp1.activeSelf)
            b["next"] = menu.onClickHelpNext;
        // Added on every menu page but the main one, whichever page branch ran above.
        if (manager.scrMenu.activeSelf && !menu.menuMain.activeSelf)
            b["back"] = menu.onClickBack;
        return b;
    }

    public string commands()
    {
        // Built fresh on each call, so the list follows the screen that is up now.
        return string.Join(" ", buttons().Keys);
    }

    /// <summary>
    /// Presses the button of that name on the screen that is up, then runs the frames; false when
    /// there is no such button here.
    /// </summary>
    public bool press(string command)
    {
        Action click;
        // The table is rebuilt at press time, so a name that worked on the previous screen is
        // refused once the screen has changed. In that case nothing is clicked and no frames run.
        if (!buttons().TryGetValue(command, out click))
            return false;
        click();
        run();
        return true;
    }

    static string colorName(Color c)
    {
        string[] names = { "black", "red", "green", "yellow", "blue", "magenta", "cyan", "white" };
        // Each channel above 0.5 sets a bit: red 1, green 2, blue 4. Color.yellow (1, 0.92, 0.016)
        // gives 1 + 2 = 3, "yellow"; cyan (0, 1, 1) gives 2 + 4 = 6, "cyan".
        return names[(c.r > 0.5f ? 1 : 0) + (c.g > 0.5f ? 2 : 0) + (c.b > 0.5f ? 4 : 0)];
    }

    static string card(Image i)
    {
        string n = i.sprite == null ? "_none" : i.sprite.name;
        // Keeps what follows the first underscore: "x_y" gives "y", and a missing sprite gives
        // "none". A name with no underscore has IndexOf -1, so it starts at 0 and is kept whole.
        return n.Substring(n.IndexOf('_') + 1);
    }

    static string button(Text t)
    {
        // Newlines are flattened so that a two-line label stays on one line.
        return "[" + t.text.Replace("\n", " ") + "]";
    }

    public string screen()
    {
        StringBuilder s = new StringBuilder();
        if (manager.scrMenu.activeSelf)
            menuScreen(s);
        else
            gameScreen(s);
        // Comes from the same buttons() that press() looks in, so every name listed can be typed.
        s.AppendLine("buttons: " + commands() + " quit");
        return s.ToString();
    }

    void menuScreen(StringBuilder s)
    {
        Language l = language;
        if (menu.menuMain.activeSelf)
            s.AppendLine(menu.logo.text + "\n" + button(l.txtBtPlay) + " " + button(l.txtBtCredit) + " " +
                         button(l.txtBtHelp) + "\n[MORE GAMES] [FOLLOW US]");
        if (menu.menuCredit.activeSelf)
        {
            s.AppendLine(l.txtTitCredit.text + "\n" + l.txtCurrCredit.text + " " + menu.creditText.text);
            s.AppendLine(l.txtCreditText.text + "\n" + button(menu.dailyText));
            s.AppendLine(l.txtLabelVideo.text + "\n" + button(l.txtBtVideo));
            foreach (Text t in l.txtBuyButtons)
                s.Append(button(t) + " ");
            s.AppendLine();
        }
        if (menu.menuHelp1.activeSelf)
        {
            s.AppendLine(l.txtTitHelp.text);
            foreach (Text t in l.txtHelp)
                s.AppendLine(t.text);
            s.AppendLine(l.txtPg.text + " [>]");
        }
        if (menu.menuHelp2.activeSelf)
        {
            s.AppendLine(l.txtTitHelp2.text);
            // Nine rows, although txtHelpT1 and txtHelpT2 get ten objects from size()'s default.
            for (int i = 0; i < 9; i++)
                s.AppendLine(l.txtHelpT1[i].text + " " + l.txtHelpT2[i].text.Replace("\n", " "));
        }
        if (!menu.menuMain.activeSelf)
            s.AppendLine(button(l.txtBtBack));
    }

    void gameScreen(StringBuilder s)
    {
        Manager m = manager;
        // Returns early: the simulator screen shows only simText, with no credit, prize table or
        // cards.
        if (m.scrSimulator.activeSelf)
        {
            s.AppendLine(m.simText.text);
            return;
        }
        s.AppendLine(language.txtCredit.text + " " + m.credit.text + "   " + language.txtBet.text + " " +
                     m.bet.text + "   JACKPOT " + m.jackpot.text);
        for (int i = 0; i < 9; i++)
        {
            // A lit row takes its colour from its background, an unlit one from its value text.
            // Only nine of the ten rows are printed.
            Color c = seenLit[i] ? m.prizeTableBack[i].color : m.prizeValue[i].color;
            s.AppendLine((seenLit[i] ? "> " : "  ") + m.prizeName[i].text.PadRight(16) +
                         m.prizeValue[i].text.PadLeft(8) + "  " + colorName(c));
        }
        if (m.doubleGroup.activeSelf || m.doubleGame.activeSelf)
        {
            // When both layouts are active, doubleGroup's cards and choice text are the ones
            // shown.
            Image[] cards = m.doubleGroup.activeSelf ? m.doubleCards : m.doubleCards2;
            Text choice = m.doubleGroup.activeSelf ? m.doubleChoose : m.doubleChoose2;
            s.Append(language.txtDbTitle.text + ":");
            foreach (Image i in cards)
                if (i.gameObject.activeSelf)
                    s.Append(" " + card(i));
            s.AppendLine();
            if (choice.gameObject.activeSelf && (choice.text.Length > 0))
                s.AppendLine(choice.text);
            // The banner is shown if either win object was active at any frame of the last run,
            // not only at its end.
            s.AppendLine(m.doublePrize.text + (seenWin ? "   *** YOU WIN ***" : ""));
        }
        else
        {
            for (int i = 0; i < 5; i++)
                s.Append(card(m.cardHand[i]).PadRight(5) + (m.holdHand[i].gameObject.activeSelf ? "HOLD  " : "      "));
            s.AppendLine();
        }
        // A message line with no text during the run prints nothing.
        foreach (List<string> line in seenLines)
            if (line.Count > 0)
                s.AppendLine(string.Join(" / ", line));
        foreach (Text t in m.buttons)
            s.Append(button(t) + " ");
        s.AppendLine("[MENU]");
    }
}
