/*
 * These tests drive the whole game scene the way a player would and check the text it renders.
 * start sets the UI culture and a save folder, sends Console output into two writers, and builds
 * and starts a new scene. press feeds named commands to that scene and returns the screen. Most
 * tests give poker a Fixed random source so the dealt cards and prizes are known, and some write
 * into poker.data before the next press. output and log are never cleared, so checks on them
 * search everything printed by the current test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, through the console player's scene: press what a player presses,
/// read what the screen shows.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Set only by start, so start must run before poker or press is used.
    /// </summary>
    Scene scene;
    // What the ad and link stand-ins print, and the engine's log.
    StringWriter output = new StringWriter();
    /// <summary>
    /// Receives Console.Error, where the store buttons write their messages.
    /// </summary>
    StringWriter log = new StringWriter();

    /// <summary>
    /// The scene is read on each call, so after start runs again this gives the newly loaded game.
    /// </summary>
    Poker poker { get { return scene.menu.poker; } }

    Scene start(string culture = "en-US", string folder = null)
    {
        // The culture picks the language and the number format, e.g. pt-BR shows "CREDITO 100,00"
        // with a decimal comma.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        // A null folder gets a fresh unique folder, so no save file is shared between tests;
        // passing an existing folder makes the new scene load that folder's save.
        Application.persistentDataPath = folder ?? Path.Combine(Path.GetTempPath(), "poker-test-" + Guid.NewGuid());
        Console.SetOut(output);
        Console.SetError(log);
        scene = new Scene();
        scene.start();
        return scene;
    }

    /// <summary>
    /// Each command must be accepted, and the command itself is the assertion message. Only the
    /// screen after the last command is returned.
    /// </summary>
    string press(params string[] commands)
    {
        foreach (string c in commands)
            Assert.True(scene.press(c), c);
        return scene.screen();
    }

    static int count(string text, string what)
    {
        // Escaping makes every character of what match literally; Matches counts non-overlapping
        // occurrences.
        return Regex.Matches(text, Regex.Escape(what)).Count;
    }

    // Deals 2C 3C 4C 5C 6C, a straight flush that pays 5.00 at bet 0.10, and keeps it.
    string straightFlush()
    {
        // Fixed(0) leaves the deck in order; keys 1 to 5 hold all five cards, so change keeps the
        // straight flush.
        poker.random = new Fixed(0);
        return press("play", "play", "1", "2", "3", "4", "5", "change");
    }

    [Theory]
    [InlineData("en-US", "[PLAY] [MORE CREDITS] [HOW TO PLAY]", "CREDIT 100.00", "PRESS      PLAY", "[BET] [ ] [ ] [PLAY]")]
    [InlineData("pt-BR", "[JOGAR] [MAIS CRÉDITOS] [COMO JOGAR]", "CREDITO 100,00", "PRESSIONE JOGAR", "[APOSTAR] [ ] [ ] [JOGAR]")]
    public void start_showsTheMenuWithItsAds(string culture, string menu, string credit, string prompt, string buttons)
    {
        string screen = start(culture).screen();
        // The menu shows in the chosen language, and starting the scene shows an interstitial
        // before the banner goes up.
        Assert.Contains("VIDEO POKER\n" + menu, screen);
        Assert.Contains("interstitial ad shown", output.ToString());
        Assert.EndsWith("banner ad up\n", output.ToString());
        screen = press("play");
        Assert.Contains(credit, screen);
        Assert.Contains(prompt, screen);
        Assert.Contains(buttons, screen);
    }

    [Fact]
    public void help_showsTheRulesThenThePrizeHands()
    {
        start();
        string page1 = press("help");
        Assert.Contains("PAGE 1/2", page1);
        Assert.Contains("BIGGER OR LOWER THAN SEVEN", page1);
        Assert.Contains("FULL HOUSE: THREE OF A KIND AND ONE PAIR.", press("next"));
        Assert.Contains("[PLAY] [MORE CREDITS]", press("back"));
    }

    [Fact]
    public void creditsPanel_showsTheCreditAndTheDailyButton()
    {
        start();
        string panel = press("credits");
        Assert.Contains("Your current credit are: 100.00", panel);
        Assert.Contains("[TOO MUCH CREDIT]", panel);
        Assert.EndsWith("banner ad hidden\n", output.ToString());
        // Credit is kept in hundredths, so 1500 is 15.00, low enough for the daily credit.
        poker.data.credit = 1500;
        // No press is made here, so run is what redraws the panel with the new button.
        scene.run();
        Assert.Contains("[TAKE 20.00]", scene.screen());
        press("back");
        Assert.EndsWith("banner ad up\n", output.ToString());
    }

    [Fact]
    public void dailyCredit_addsOnceIn12Hours()
    {
        start();
        poker.data.credit = 1500;
        string screen = press("credits", "daily");
        // 15.00 plus the 20.00 daily credit gives 35.00.
        Assert.Contains("Your current credit are: 35.00", screen);
        // Either form is accepted because a second may pass between the claim and the drawing of
        // the screen.
        Assert.Matches(@"\[WAITING (12h0m0|11h59m\d+)\]", screen);
        // A second claim inside the wait is refused, so the credit stays at 35.00.
        Assert.Contains("Your current credit are: 35.00", press("daily"));
    }

    [Fact]
    public void rewardedVideo_adds50()
    {
        start();
        Assert.Contains("Your current credit are: 150.00", press("credits", "video"));
        Assert.Contains("CREDIT 150.00", press("back", "play"));
    }

    [Fact]
    public void buyButtons_logTheStore()
    {
        start();
        press("credits", "buy1", "buy5");
        // buy1 logs index 0 and buy5 logs index 4.
        Assert.Contains("Store + 0\n", log.ToString());
        Assert.Contains("Store + 4\n", log.ToString());
    }

    [Fact]
    public void moreGamesAndFollowUs_openTheirAddresses()
    {
        start();
        press("games", "follow");
        Assert.Contains("open https://play.google.com/store/apps/developer?id=Melritra\n", output.ToString());
        Assert.Contains("open https://www.facebook.com/melritramobile/\n", output.ToString());
    }

    [Fact]
    public void play_opensTheGameScreen()
    {
        start();
        string screen = press("play");
        // The jackpot of 500.00 is 50000 in hundredths.
        Assert.Contains("CREDIT 100.00   BET 0.10   JACKPOT 500.00", screen);
        Assert.Contains("  ROYAL STRAIGHT     25.00  cyan", screen);
        Assert.Contains("  JJ OR BETTER        0.10  cyan", screen);
        Assert.Contains("[BET] [ ] [ ] [PLAY] [MENU]", screen);
    }

    [Fact]
    public void bet_stepsAndWraps()
    {
        start();
        press("play");
        string screen = press("bet");
        Assert.Contains("BET 0.20", screen);
        // At bet 0.20 the royal pays 250 times the bet, 50.00, and its row colour changes.
        Assert.Contains("  ROYAL STRAIGHT     50.00  green", screen);
        Assert.Contains("  STRAIGHT FLUSH     10.00  cyan", screen);
        // Eight more steps reach bet 1.00, so the royal shows 250.00.
        Assert.Contains("  ROYAL STRAIGHT    250.00  red", press("bet", "bet", "bet", "bet", "bet", "bet", "bet", "bet"));
        // One more step wraps the bet back to 0.10.
        Assert.Contains("BET 0.10", press("bet"));
    }

    [Fact]
    public void deal_takesTheBetAndTheRoyalWinsTheJackpot()
    {
        start();
        press("play");
        // Fixed(8) deals 10C JC QC KC AC at once.
        poker.random = new Fixed(8);
        string screen = press("play");
        Assert.Contains("10C  " + new string(' ', 6) + "JC", screen);
        Assert.Contains("> ROYAL STRAIGHT", screen);
        // 100.00 minus the 0.10 bet, plus 0.01 fed to the jackpot, plus the 500.00 jackpot, gives
        // 599.91; the jackpot then starts again at 500.00.
        Assert.Contains("CREDIT 599.91   BET 0.10   JACKPOT 500.00", screen);
        // The change gives 2D 3D 4D 5D 6D; once paid, PLAY turns the cards face down.
        press("change", "pay");
        Assert.Contains("back       back", press("play"));
        // 0.05 is below the 0.10 bet, so the deal is refused and the credit stays at 5.
        poker.data.credit = 5;
        screen = press("play");
        Assert.Equal(5u, poker.data.credit);
        Assert.Contains("back       back", screen);
        Assert.Contains("[BET] [ ] [ ] [PLAY]", screen);
    }

    [Fact]
    public void holdAndChange_keepsTheHeldCards()
    {
        start();
        poker.random = new Fixed(0);
        // Pressing 3 a second time drops its hold, so only 2C and 3C stay held.
        Assert.Contains("2C   HOLD  3C   HOLD  4C         5C", press("play", "play", "1", "2", "3", "3"));
        // Places 5 to 7 of the deck are drawn next, to replace the three cards not held.
        poker.data.deck[5] = 20;   // 9D
        poker.data.deck[6] = 35;   // JH
        poker.data.deck[7] = 50;   // KS
        string screen = press("change");
        Assert.Contains("2C         3C         9D         JH         KS", screen);
        Assert.Contains("[BET] [ ] [ ] [PLAY]", screen);
        screen = straightFlush();
        Assert.Contains("> STRAIGHT FLUSH      5.00", screen);
        Assert.Contains("[ ] [PAY] [DOUBLE] [ ]", screen);
    }

    [Fact]
    public void pay_addsThePrize()
    {
        start();
        straightFlush();
        // 100.00 minus 0.10 plus the 5.00 prize gives 104.90.
        Assert.Contains("CREDIT 104.90", press("pay"));
    }

    [Fact]
    public void doubleUp_biggerOrLower()
    {
        start();
        straightFlush();
        string screen = press("double");
        Assert.Contains("DOUBLE GAME: back\n", screen);
        Assert.Contains("[ ] [BIGGER] [LOWER] [ ]", screen);
        // The in-order deck shows 2C first, lower than seven, so the prize doubles.
        screen = press("lower");   // 2C
        Assert.Contains("DOUBLE GAME: 2C\nYOUR CHOICE: LOWER\nPRIZE 5.00 X 2 = 10.00   *** YOU WIN ***", screen);
        Assert.Contains("[ ] [PAY] [DOUBLE] [ ]", screen);
        press("double");
        // A seven ties, so the prize stays 5.00 X 2 and no win banner is shown.
        poker.data.deck[1] = 44;   // 7S
        Assert.Contains("PRIZE 5.00 X 2 = 10.00\n", press("bigger"));
        press("double");
        // Aces count high, so choosing lower loses everything and play returns to betting.
        poker.data.deck[2] = 12;   // AC
        screen = press("lower");
        Assert.Contains("DOUBLE GAME: 2C 7S AC\nYOUR CHOICE: LOWER\nPRIZE 5.00 X 0 = 0.00\n", screen);
        Assert.Contains("CREDIT 99.90", screen);
        Assert.Contains("[BET] [ ] [ ] [PLAY]", screen);
    }

    [Fact]
    public void doubleUp_byColour()
    {
        start();
        poker.doubleByColor = true;
        straightFlush();
        press("double");
        // 2C is black, so BLACK wins; the next card, 3C, is also black, so RED loses.
        string screen = press("black");   // 2C
        Assert.Contains("DOUBLE GAME: 2C\nYOU: BLACK\nPRIZE 5.00 X 2 = 10.00   *** YOU WIN ***", screen);
        Assert.Contains("[ ] [PAY] [DOUBLE] [ ]", screen);
        press("double");
        screen = press("red");   // 3C
        Assert.Contains("DOUBLE GAME: 2C 3C\nYOU: RED\nPRIZE 5.00 X 0 = 0.00\n", screen);
    }

    [Fact]
    public void menu_returnsWithAnInterstitial_andEvery40thPlayShowsOne()
    {
        start();
        press("play");
        Assert.Contains("[PLAY] [MORE CREDITS]", press("menu"));
        // One interstitial came at start and one on going back to the menu.
        Assert.Equal(2, count(output.ToString(), "interstitial ad shown"));
        press("play");
        // With no credit each deal is refused, but the presses are still counted toward the
        // interstitial.
        poker.data.credit = 0;
        for (int i = 1; i < 40; i++)
            press("play");
        Assert.Equal(2, count(output.ToString(), "interstitial ad shown"));
        press("play");
        Assert.Equal(3, count(output.ToString(), "interstitial ad shown"));
    }

    [Fact]
    public void resume_comesBackInTheSameState()
    {
        start();
        string folder = Application.persistentDataPath;
        press("play", "bet", "bet");
        // The same folder reloads the saved bet of 0.30.
        start(folder: folder);
        poker.random = new Fixed(0);
        string[] dealt = press("play", "play").Split('\n');
        Assert.Contains("BET 0.30", dealt[0]);
        start(folder: folder);
        string screen = press("play");
        // dealt[10] relies on the card row being at index 10 of the screen lines.
        Assert.Contains(dealt[0], screen);    // credit, bet and jackpot
        Assert.Contains(dealt[10], screen);   // the cards
        poker.random = new Fixed(0);
        // At bet 0.30 the straight flush pays 15.00, and lower on 2C doubles it to 30.00; the
        // restart must bring back this double game.
        press("1", "2", "3", "4", "5", "change", "double", "lower");
        start(folder: folder);
        screen = press("play");
        Assert.Contains("DOUBLE GAME: 2C\n", screen);
        Assert.Contains("PRIZE 15.00 X 2 = 30.00\n", screen);
        Assert.Contains("[ ] [PAY] [DOUBLE] [ ]", screen);
    }

    [Fact]
    public void simulator_playsByItself()
    {
        start();
        poker.simulator = true;
        // The simulator plays 50000 hands by itself and reports the return as a percentage with
        // two decimals.
        string screen = press("play", "play");
        Assert.Contains("HANDS 50000\n", screen);
        Assert.Matches(@"RETURN \d+\.\d\d%", screen);
    }
}
