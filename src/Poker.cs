using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// IDLE is the state before init. FOUR and FOUR2 are named by Manager; nothing here enters them.
/// </summary>
public enum PokerState { IDLE, BET, CHANGE, PRIZE, DOUBLE, FOUR, FOUR2 }

/// <summary>
/// The saved game. Credits are in hundredths. A card is 0 to 51: suit * 13 + rank, suits clubs,
/// diamonds, hearts, spades (sheets big01 to big04), ranks 2 to ace (0 is a two, 5 a seven, 12 an
/// ace).
/// </summary>
public class PokerData {
    public PokerState state = PokerState.IDLE;
    public uint credit;
    public int bet;
    public byte[] hand = new byte[5];
    // Shuffled for each deal, where cards 5 on replace the ones not held, and again for each
    // double-up round.
    public byte[] deck = new byte[52];
    public int deckPos;
    public int prizeId = -1;
    public short multiplier;
    public bool doubleStarted;
    public uint jackpot;
    // Unix seconds when the last daily credit was taken; 0 for never.
    public long lastDaily;
}

/// <summary>
/// The rules of the game. Every method that changes data saves it, and returns 0 when done or
/// non-zero when refused with nothing changed.
/// </summary>
public class Poker {
    public const uint DAILY_VALUE = 2000;
    // Bigger/lower shows at most this many double-up cards; the scene sizes doubleCards by it.
    public const int DOUBLE_CARDS = 5;
    const uint DAILY_MAX_CREDIT = 2000;
    const long DAILY_WAIT = 12 * 3600;
    const uint START_CREDIT = 10000;
    const uint JACKPOT_START = 50000;
    // Pay of each prize-table row in bet prices, highest hand first, as Language names them.
    static readonly uint[] PAY = { 250, 50, 25, 9, 6, 4, 3, 2, 1 };
    static readonly string[] NAMES = { "ROYAL STRAIGHT", "STRAIGHT FLUSH", "FOUR OF A KIND",
        "FULL HOUSE", "FLUSH", "STRAIGHT", "THREE OF A KIND", "TWO PAIRS", "JJ OR BETTER" };

    public PokerData data = new PokerData();
    public bool doubleByColor;
    public bool simulator;
    public int hands;
    internal System.Random random = new System.Random();

    long totalBet;
    long totalPaid;
    int[] prizeHands = new int[PAY.Length];

    /// <summary>
    /// Reads the settings file of the Resources folder (lines such as doubleByColor=true), then
    /// the saved game, or starts a new one. The simulator always starts a new one.
    /// </summary>
    public void init() {
        TextAsset settings = Resources.Load<TextAsset>("settings");
        if (settings != null) {
            foreach (string line in settings.text.Split('\n')) {
                string[] kv = line.Split('=');
                if (kv.Length != 2)
                    continue;
                bool on = kv[1].Trim() == "true";
                if (kv[0].Trim() == "doubleByColor")
                    doubleByColor = on;
                else if (kv[0].Trim() == "simulator")
                    simulator = on;
            }
        }
        if (!simulator && File.Exists(savePath())) {
            data = JsonUtility.FromJson<PokerData>(File.ReadAllText(savePath()));
            return;
        }
        data = new PokerData();
        data.state = PokerState.BET;
        data.credit = START_CREDIT;
        data.bet = 1;
        data.jackpot = JACKPOT_START;
        save();
    }

    string savePath() {
        return Path.Combine(Application.persistentDataPath, "poker.json");
    }

    public void save() {
        // The simulator plays a game of its own and leaves the player's as it was.
        if (simulator)
            return;
        File.WriteAllText(savePath(), JsonUtility.ToJson(data));
    }

    public PokerState getState() {
        return data.state;
    }

    public uint getBetPrice() {
        return (uint)data.bet * 10;
    }

    public int getPrizeCount() {
        return PAY.Length;
    }

    public uint getPrize(int i) {
        return PAY[i] * getBetPrice();
    }

    /// <summary>
    /// The prize of the current hand with its double-up multiplier; 0 when there is none.
    /// </summary>
    public uint getPrize() {
        if (data.prizeId < 0)
            return 0;
        return getPrize(data.prizeId) * (uint)data.multiplier;
    }

    public uint getJackpot() {
        return data.jackpot;
    }

    /// <summary>
    /// Forward Fisher-Yates: place i takes one of the cards not placed yet.
    /// </summary>
    void shuffle() {
        for (int i = 0; i < 52; i++)
            data.deck[i] = (byte)i;
        for (int i = 0; i < 52; i++) {
            int j = i + random.Next(52 - i);
            byte t = data.deck[i];
            data.deck[i] = data.deck[j];
            data.deck[j] = t;
        }
    }

    /// <summary>
    /// The prize-table row of five cards, -1 when they pay nothing.
    /// </summary>
    static int handPrize(byte[] hand) {
        int[] count = new int[13];
        int mask = 0;
        bool flush = true;
        foreach (byte c in hand) {
            count[c % 13]++;
            mask |= 1 << (c % 13);
            if (c / 13 != hand[0] / 13)
                flush = false;
        }
        int pairs = 0, three = 0, four = 0, low = 13;
        bool highPair = false;
        for (int r = 12; r >= 0; r--) {
            if (count[r] > 0)
                low = r;
            if (count[r] == 2) {
                pairs++;
                // J, Q, K or A.
                highPair |= r >= 9;
            }
            if (count[r] == 3)
                three++;
            if (count[r] == 4)
                four++;
        }
        // Five ranks in a row, or the ace played low under 2 3 4 5.
        bool straight = (mask == 0x1F << low) || (mask == 0x100F);
        if (straight && flush)
            return (low == 8) ? 0 : 1;
        if (four > 0)
            return 2;
        if ((three > 0) && (pairs > 0))
            return 3;
        if (flush)
            return 4;
        if (straight)
            return 5;
        if (three > 0)
            return 6;
        if (pairs == 2)
            return 7;
        return highPair ? 8 : -1;
    }

    /// <summary>
    /// Takes the bet and deals five cards; a royal straight among them wins the jackpot.
    /// </summary>
    public int deal() {
        if ((data.state != PokerState.BET) || (data.credit < getBetPrice()))
            return 1;
        data.credit -= getBetPrice();
        totalBet += getBetPrice();
        // A tenth of each bet feeds the jackpot.
        data.jackpot += getBetPrice() / 10;
        shuffle();
        Array.Copy(data.deck, data.hand, 5);
        data.prizeId = handPrize(data.hand);
        if (data.prizeId == 0) {
            data.credit += data.jackpot;
            totalPaid += data.jackpot;
            data.jackpot = JACKPOT_START;
        }
        data.state = PokerState.CHANGE;
        save();
        return 0;
    }

    /// <summary>
    /// Bit i of hold keeps card i; the others are replaced by the next cards of the deck.
    /// </summary>
    public int change(byte hold) {
        if (data.state != PokerState.CHANGE)
            return 1;
        int next = 5;
        for (int i = 0; i < 5; i++) {
            if ((hold & (1 << i)) == 0)
                data.hand[i] = data.deck[next++];
        }
        data.prizeId = handPrize(data.hand);
        hands++;
        if (data.prizeId >= 0) {
            prizeHands[data.prizeId]++;
            data.multiplier = 1;
            data.state = PokerState.PRIZE;
        }
        else
            data.state = PokerState.BET;
        save();
        return 0;
    }

    public int pay() {
        if (data.state != PokerState.PRIZE)
            return 1;
        data.credit += getPrize();
        totalPaid += getPrize();
        data.doubleStarted = false;
        data.state = PokerState.BET;
        save();
        return 0;
    }

    /// <summary>
    /// Non-zero while, in PRIZE, one more double-up card can be shown.
    /// </summary>
    public int canDouble() {
        if (data.state != PokerState.PRIZE)
            return 0;
        if (data.doubleStarted && (data.deckPos >= (doubleByColor ? 52 : DOUBLE_CARDS)))
            return 0;
        // The multiplier is a short, so it is not doubled past 16384.
        if (data.multiplier > short.MaxValue / 2)
            return 0;
        return 1;
    }

    public int goDouble() {
        if (canDouble() == 0)
            return 1;
        // The first double-up of a prize gets a fresh deck.
        if (!data.doubleStarted) {
            shuffle();
            data.deckPos = 0;
            data.doubleStarted = true;
        }
        data.state = PokerState.DOUBLE;
        save();
        return 0;
    }

    /// <summary>
    /// choose 101 is BIGGER or RED, 100 LOWER or BLACK. Turns the next double-up card: a win
    /// doubles the multiplier, a seven ties (bigger/lower only), a loss sets it to 0.
    /// </summary>
    public int doubleUp(byte choose) {
        if ((data.state != PokerState.DOUBLE) || ((choose != 100) && (choose != 101)))
            return 1;
        int card = data.deck[data.deckPos++];
        int rank = card % 13;
        bool won;
        if (doubleByColor)
            // Diamonds and hearts are red.
            won = ((card / 13 == 1) || (card / 13 == 2)) == (choose == 101);
        else
            won = (rank > 5) == (choose == 101);
        if (!doubleByColor && (rank == 5)) {
            data.state = PokerState.PRIZE;
        }
        else if (won) {
            data.multiplier *= 2;
            data.state = PokerState.PRIZE;
            // No card is left to double again: the prize is paid at once.
            if (canDouble() == 0)
                return pay();
        }
        else {
            data.multiplier = 0;
            data.doubleStarted = false;
            data.state = PokerState.BET;
        }
        save();
        return 0;
    }

    /// <summary>
    /// Every 12 hours, while the credit is 20.00 or less.
    /// </summary>
    public bool canDailyCredit() {
        return (data.credit <= DAILY_MAX_CREDIT) && (getDailyTimer() == 0);
    }

    /// <summary>
    /// Seconds left of the 12 hours since the last daily credit; 0 once they have passed.
    /// </summary>
    public uint getDailyTimer() {
        long left = data.lastDaily + DAILY_WAIT - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        return (left > 0) ? (uint)left : 0;
    }

    public int addDailyCredit() {
        if (!canDailyCredit())
            return 1;
        data.credit += DAILY_VALUE;
        data.lastDaily = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        save();
        return 0;
    }

    public int addExternalCredit(uint value) {
        data.credit += value;
        save();
        return 0;
    }

    /// <summary>
    /// The simulator's hold: all five for a straight, flush or better, else every card that pairs.
    /// </summary>
    public byte simHold() {
        int prize = handPrize(data.hand);
        if ((prize >= 0) && (prize <= 5))
            return 31;
        byte hold = 0;
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 5; j++) {
                if ((i != j) && (data.hand[i] % 13 == data.hand[j] % 13))
                    hold |= (byte)(1 << i);
            }
        }
        return hold;
    }

    public string textResult() {
        CultureInfo c = CultureInfo.InvariantCulture;
        string r = "HANDS " + hands + "\nBET " + (totalBet / 100.0).ToString("0.00", c) +
                   "\nPAID " + (totalPaid / 100.0).ToString("0.00", c) + "\nRETURN " +
                   (totalBet == 0 ? 0 : totalPaid * 100.0 / totalBet).ToString("0.00", c) + "%\n";
        for (int i = 0; i < PAY.Length; i++)
            r += NAMES[i] + " " + prizeHands[i] + "\n";
        return r;
    }
}
