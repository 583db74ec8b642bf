using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-ins keep the engine's state in statics (save folder, frame time, console).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shuffles so that place i of the deck takes the card k places on, while there is one: 0 leaves
/// the deck in order (2C 3C 4C 5C 6C first), 8 puts 10C JC QC KC AC first.
/// </summary>
class Fixed : System.Random
{
    int k;

    public Fixed(int k)
    {
        this.k = k;
    }

    public override int Next(int maxValue)
    {
        return Math.Min(k, maxValue - 1);
    }
}

public class PokerTests
{
    static Poker newPoker()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "poker-test-" + Guid.NewGuid());
        Poker p = new Poker();
        p.init();
        return p;
    }

    [Theory]
    [InlineData(0, 8, 9, 10, 11, 12)]     // 10C JC QC KC AC
    [InlineData(1, 12, 0, 1, 2, 3)]       // AC 2C 3C 4C 5C, the ace low
    [InlineData(2, 0, 13, 26, 39, 1)]
    [InlineData(3, 0, 13, 26, 1, 14)]
    [InlineData(4, 0, 2, 4, 6, 8)]
    [InlineData(5, 8, 22, 10, 11, 12)]    // 10C JD QC KC AC
    [InlineData(5, 12, 13, 1, 2, 29)]     // AC 2D 3C 4C 5H
    [InlineData(6, 0, 13, 26, 1, 2)]
    [InlineData(7, 0, 13, 1, 14, 5)]
    [InlineData(8, 9, 22, 0, 1, 2)]       // JC JD
    [InlineData(-1, 0, 13, 1, 2, 5)]      // a pair of twos
    [InlineData(-1, 10, 11, 12, 13, 1)]   // Q K A 2 3 goes round the corner
    public void eachPrizeRowAndAHandThatPaysNothing(int row, int c1, int c2, int c3, int c4, int c5)
    {
        Poker p = newPoker();
        p.data.state = PokerState.CHANGE;
        p.data.hand = new byte[] { (byte)c1, (byte)c2, (byte)c3, (byte)c4, (byte)c5 };
        Assert.Equal(0, p.change(31));
        Assert.Equal(row, p.data.prizeId);
        Assert.Equal(row >= 0 ? PokerState.PRIZE : PokerState.BET, p.getState());
        // Bet 0.10: each row pays its table value in tenths.
        Assert.Equal(row >= 0 ? new uint[] { 250, 50, 25, 9, 6, 4, 3, 2, 1 }[row] * 10 : 0u, p.getPrize());
    }

    [Fact]
    public void aDealtRoyalStraightWinsTheJackpot()
    {
        Poker p = newPoker();
        p.random = new Fixed(8);
        Assert.Equal(0, p.deal());
        Assert.Equal(10000u - 10 + 50001, p.data.credit);
        Assert.Equal(50000u, p.getJackpot());
        // Any other hand only feeds the jackpot.
        p.data.state = PokerState.BET;
        p.random = new Fixed(0);
        p.deal();
        Assert.Equal(50001u, p.getJackpot());
        Assert.Equal(10000u - 20 + 50001, p.data.credit);
    }

    [Fact]
    public void refusalsChangeNothing()
    {
        Poker p = newPoker();
        Assert.NotEqual(0, p.change(31));
        Assert.NotEqual(0, p.pay());
        Assert.NotEqual(0, p.goDouble());
        Assert.NotEqual(0, p.addDailyCredit());
        p.data.credit = 9;
        Assert.NotEqual(0, p.deal());
        Assert.Equal(9u, p.data.credit);
        p.data.credit = 10;
        Assert.Equal(0, p.deal());
        Assert.NotEqual(0, p.deal());
        p.data.state = PokerState.DOUBLE;
        Assert.NotEqual(0, p.doubleUp(99));
        Assert.Equal(0, p.data.deckPos);
    }

    [Theory]
    [InlineData(false, 6, 101, 2, PokerState.PRIZE)]   // 8C is bigger
    [InlineData(false, 12, 101, 2, PokerState.PRIZE)]  // aces are high
    [InlineData(false, 4, 100, 2, PokerState.PRIZE)]   // 6C is lower
    [InlineData(false, 5, 101, 1, PokerState.PRIZE)]   // a seven ties
    [InlineData(false, 44, 100, 1, PokerState.PRIZE)]
    [InlineData(false, 6, 100, 0, PokerState.BET)]
    [InlineData(false, 0, 101, 0, PokerState.BET)]
    [InlineData(true, 13, 101, 2, PokerState.PRIZE)]   // diamonds are red
    [InlineData(true, 26, 101, 2, PokerState.PRIZE)]   // hearts are red
    [InlineData(true, 5, 100, 2, PokerState.PRIZE)]    // no tie by colour
    [InlineData(true, 39, 101, 0, PokerState.BET)]
    [InlineData(true, 13, 100, 0, PokerState.BET)]
    public void doubleUpOutcomes(bool byColor, int card, int choose, int multiplier, PokerState state)
    {
        Poker p = newPoker();
        p.doubleByColor = byColor;
        p.data.state = PokerState.PRIZE;
        p.data.prizeId = 7;
        p.data.multiplier = 1;
        Assert.Equal(0, p.goDouble());
        p.data.deck[0] = (byte)card;
        Assert.Equal(0, p.doubleUp((byte)choose));
        Assert.Equal(multiplier, p.data.multiplier);
        Assert.Equal(state, p.getState());
        Assert.Equal(10000u, p.data.credit);
    }

    [Theory]
    [InlineData(false, Poker.DOUBLE_CARDS, 1)]
    [InlineData(true, 52, 1)]
    [InlineData(true, 14, 8192)]   // the highest multiplier
    public void aWinAtTheLastCardIsPaidAtOnce(bool byColor, int cards, short multiplier)
    {
        Poker p = newPoker();
        p.doubleByColor = byColor;
        p.data.state = PokerState.PRIZE;
        p.data.prizeId = 7;
        p.data.multiplier = multiplier;
        p.goDouble();
        p.data.deckPos = cards - 1;
        p.data.deck[cards - 1] = 26;   // 2H: lower, and red
        Assert.Equal(0, p.doubleUp((byte)(byColor ? 101 : 100)));
        Assert.Equal(PokerState.BET, p.getState());
        Assert.Equal(10000u + 2u * (uint)multiplier * 20, p.data.credit);
        Assert.Equal(0, p.canDouble());
    }

    [Fact]
    public void dailyCreditEvery12HoursAt20OrLess()
    {
        Poker p = newPoker();
        p.data.credit = 2001;
        Assert.False(p.canDailyCredit());
        p.data.credit = 2000;
        Assert.Equal(0, p.addDailyCredit());
        Assert.Equal(2000u + Poker.DAILY_VALUE, p.data.credit);
        Assert.InRange(p.getDailyTimer(), 43190u, 43200u);
        p.data.credit = 0;
        Assert.NotEqual(0, p.addDailyCredit());
        p.data.lastDaily -= 12 * 3600;
        Assert.Equal(0u, p.getDailyTimer());
        Assert.Equal(0, p.addDailyCredit());
    }

    [Fact]
    public void savedGameResumes()
    {
        Poker p = newPoker();
        p.data.bet = 3;
        p.deal();
        Poker again = new Poker();
        again.init();
        Assert.Equal(PokerState.CHANGE, again.getState());
        Assert.Equal(p.data.hand, again.data.hand);
        Assert.Equal(p.data.deck, again.data.deck);
        Assert.Equal(10000u - 30, again.data.credit);
        Assert.Equal(3, again.data.bet);
        Assert.Equal(50003u, again.getJackpot());
    }

    [Fact]
    public void settingsChooseTheModesAndTheSimulatorSavesNothing()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "settings.txt");
        string kept = File.ReadAllText(file);
        try
        {
            File.WriteAllText(file, "# test\ndoubleByColor=true\nsimulator = true\n");
            Poker p = newPoker();
            Assert.True(p.doubleByColor);
            Assert.True(p.simulator);
            p.deal();
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "poker.json")));
        }
        finally
        {
            File.WriteAllText(file, kept);
        }
        Poker plain = newPoker();
        Assert.False(plain.doubleByColor || plain.simulator);
    }
}
