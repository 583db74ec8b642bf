/*
 * Runs the screen of a five-card draw poker game. Button and card clicks become calls on a Poker
 * object, and the credit, bet, jackpot, prize table, hand and double-up cards are then redrawn
 * from that object's data. Each handler follows the same order: call the Poker method, stop if it
 * returns nonzero, then refresh values, cards and the message lines for the new state. Update
 * advances timers that reveal dealt cards one at a time, blink the won prize row and cycle the
 * message lines. The double-up round is shown either as a red-or-black pick or as a
 * higher-or-lower pick, chosen by poker.doubleByColor, and each form has its own screen group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public class Manager : MonoBehaviour
{

    public Language language;

    /// <summary>
    /// prizeName, prizeValue and prizeTableBack are indexed by prize row and must hold at least
    /// poker.getPrizeCount() entries, and no more rows than the 10 entries of prizeColor.
    /// </summary>
    public Text[] prizeName;
    public Text[] prizeValue;
    public Text credit;
    public Text bet;
    public Text jackpot;

    /// <summary>
    /// msgLines is walked by index into the five-entry messages array, so it must not have more
    /// than five lines.
    /// </summary>
    public Text[] msgLines;
    public Text[] buttons;
    public Text doubleChoose;

    /// <summary>
    /// Five card images, one per hand position; holdHand holds the matching hold markers, whose
    /// active state is the hold selection.
    /// </summary>
    public Image[] cardHand;
    public Image[] holdHand;
    public Image[] prizeTableBack;
    /// <summary>
    /// doubleCards is used in higher-or-lower mode and doubleCards2 in red-or-black mode; the
    /// latter is indexed up to 52.
    /// </summary>
    public Image[] doubleCards;
    public Image[] doubleCards2;

    public GameObject handGroup;
    public GameObject doubleGroup;
    public GameObject doubleWin;

    public GameObject scrGame;
    public GameObject scrMenu;
    public GameObject scrSimulator;

    public Text simText;
    public Menu menu;

    public GameObject mainGame;
    public GameObject doubleGame;
    public GameObject doubleDeck;
    public GameObject doubleWin2;

    public Text doublePrize;
    public Text doubleMsg;
    public Text doubleChoose2;

    public AudioCtrl audioCtrl;

    Poker poker = new Poker();
    MyRes myRes = new MyRes();

    /// <summary>
    /// While true, animeCards is still flipping dealt cards face up, and draw ignores presses.
    /// </summary>
    bool lockForChange = false;
    double cardTimer = 0, blinkTimer = 0;
    /// <summary>
    /// Card codes currently meant to be shown in each hand position; code 52 selects the face-down
    /// image in myRes.deck.
    /// </summary>
    byte[] myCard = { 52, 52, 52, 52, 52 };
    bool blinkOn = false;
    /// <summary>
    /// Seconds the double-up win banner has been shown; -1 means it is hidden.
    /// </summary>
    double winTimer = -1;
    /// <summary>
    /// Prize row being highlighted on screen. It is copied from poker.data.prizeId only once the
    /// card reveal ends, and -1 means none.
    /// </summary>
    int prizeId = -1;

    Color[] prizeColor = new Color[10];
    MessageLine[] messages = new MessageLine[5];

    InterstitialAd interstitial;
    /// <summary>
    /// Counts play presses made in the BET state, to decide when an interstitial ad is loaded and
    /// shown.
    /// </summary>
    private int playCount = 0;

    /// <summary>
    /// Fills prizeColor with two alternating colours whose pair depends on the bet. For example,
    /// with bet 3 (below 5) the odd rows get green and the even rows cyan, because a row takes the
    /// first colour when its parity matches the bet's parity. Bet 10 uses red and magenta; bets 5
    /// to 9 use cyan and magenta.
    /// </summary>
    void createColorList()
    {
        Color c, x;
        if(poker.data.bet < 5)
        {
            c = new Color(0, 1, 0, 1);
            x = new Color(0, 1, 1, 1);
        }
        else if(poker.data.bet == 10)
        {
            c = new Color(1, 0, 0, 1);
            x = new Color(1, 0, 1, 1);
        }
        else
        {
            c = new Color(0, 1, 1, 1);
            x = new Color(1, 0, 1, 1);
        }
        for (int i=0; i<10; i++)
        {
            if (i % 2 == poker.data.bet % 2)
                prizeColor[i] = c;
            else
                prizeColor[i] = x;
        }
    }

    // Use this for initialization
    void Start()
    {
        //init messages
        for (int i = 0; i < msgLines.Length; i++)
        {
            // Each message line starts empty, with no texts set on its MessageLine.
            msgLines[i].text = string.Empty;
            messages[i] = new MessageLine();
            messages[i].set(null, null, Color.black, Color.black, 0, false);
        }
        // Card sprites and game data must be loaded before the screen is drawn from them.
        myRes.load();
        poker.init();
        // Right after poker.init has set doubleByColor, and before any text is written through
        // language.
        language.init(poker.doubleByColor);
        createColorList();
        updateValues();
        // A hand that was in progress (CHANGE or PRIZE) is shown face up at once; in any other
        // state all five cards start face down.
        if ((poker.getState() == PokerState.CHANGE) ||
            (poker.getState() == PokerState.PRIZE))
            updateCards(false, true);
        else
            updateCards(true, true);
        clearHold();
        // The double-up flag survives only in the states where a double round can be resumed;
        // recoverState then uses it to choose which screen group to show.
        if ((poker.getState() != PokerState.DOUBLE) &&
            (poker.getState() != PokerState.PRIZE))
            poker.data.doubleStarted = false;
        stateMessage();

        recoverState();
        CreateInterstitial();
        RequestInterstitial();

        // The menu is given this same Poker instance, so credit changes made there reach the game.
        menu.poker = poker;
        scrSimulator.SetActive(false);
        // The game opens on the menu screen.
        onClickMenu();
        doubleChoose.gameObject.SetActive(false);
        audioCtrl.play(audioCtrl.bet, 0.5f);
    }

    private void CreateInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        interstitial = new InterstitialAd(adUnitId);
        
    }
    private void RequestInterstitial()
    {
        // Does nothing until CreateInterstitial has made an ad object.
        if (interstitial != null)
        {
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
    }

    /// <summary>
    /// Shows the double-up screen for the current mode if a double round was started, otherwise the
    /// main hand screen. The face-down card is added only when the state is still DOUBLE.
    /// </summary>
    void  recoverState()
    {
        if(poker.data.doubleStarted)
        {
            updateDoubleCards(false, (poker.getState() == PokerState.DOUBLE));
            if (!poker.doubleByColor)
            {
                doubleGroup.SetActive(true);
                handGroup.SetActive(false);
            }
            else
            {
                doubleGame.SetActive(true);
                mainGame.SetActive(false);
            }
        }else if (!poker.doubleByColor)
        {
            doubleGroup.SetActive(false);
            handGroup.SetActive(true);
        }
        else
        {
            doubleGame.SetActive(false);
            mainGame.SetActive(true);
        }
    }

    /// <summary>
    /// Formats an amount held in hundredths as text with two decimals, using a comma for language 1
    /// and a dot otherwise. For example, 1234 gives "12.34", and 5 gives "0.05" because values
    /// under 10 get a leading zero.
    /// </summary>
    public string ToCredit(uint value)
    {
        string r = (value / 100).ToString();
        if (language.getLanguage() == 1)
            r += ",";
        else
            r += ".";
        value %= 100;
        if (value < 10)
            r += "0";
        r += value.ToString();
        return (r);
    }

    public void updateValues()
    {
        credit.text = ToCredit(poker.data.credit);
        bet.text = ToCredit(poker.getBetPrice());
        jackpot.text = ToCredit(poker.getJackpot());
        // The highlighted row shows the current prize from poker.getPrize(), while the other rows
        // show their table value. All row backgrounds are hidden here; animePrizeAndMessage brings
        // back the highlighted one.
        for( int i = 0; i < poker.getPrizeCount(); i++)
        {
            if (i == prizeId)
                prizeValue[i].text = ToCredit(poker.getPrize());
            else
                prizeValue[i].text = ToCredit(poker.getPrize(i));
            prizeValue[i].color = prizeColor[i];
            prizeName[i].color = prizeColor[i];
            prizeTableBack[i].gameObject.SetActive(false);
        }
        // The double-up label shows the base prize, the multiplier and their current product,
        // worded by language.
        if (poker.data.prizeId >= 0)
        {
            uint v = poker.getPrize(poker.data.prizeId);
            if (language.getLanguage() == 1)
                doublePrize.text = "PREMIO " + ToCredit(v) + " X " + poker.data.multiplier +
                                   " = " + ToCredit(poker.getPrize());
            else
                doublePrize.text = "PRIZE " + ToCredit(v) + " X " + poker.data.multiplier +
                   " = " + ToCredit(poker.getPrize());
        }
    }

    /// <summary>
    /// With back set, every position gets code 52 (face down); otherwise it gets the hand from
    /// poker data. With rightNow set, the sprites change at once; otherwise only myCard changes and
    /// lockForChange lets animeCards reveal the cards one by one.
    /// </summary>
    void updateCards(bool back, bool rightNow)
    {
        for (int i = 0; i < 5; i++)
        {
            if (back)
                myCard[i] = 52;
            else
                myCard[i] = poker.data.hand[i];
            if (rightNow)
                cardHand[i].sprite = myRes.deck[myCard[i]];
        }
        cardTimer = 0;
        lockForChange = !rightNow;
    }

    /// <summary>
    /// Lays out the double-up cards already drawn, from index 0 up to deckPos, and then, if either
    /// flag is set, one face-down card after them. All remaining slots are hidden. For example,
    /// with deckPos 3 and lastBack true, slots 0 to 2 show cards, slot 3 shows the back and the
    /// rest are hidden.
    /// </summary>
    void updateDoubleCards(bool addBack, bool lastBack)
    {
        int i;
        int p = poker.data.deckPos;
        int d2 = 0;
        if (poker.doubleByColor)
        {
            for (i = 0; i < p; i++)
            {
                doubleCards2[i].sprite = myRes.deck[poker.data.deck[i]];
                doubleCards2[i].gameObject.SetActive(true);
            }
            if (addBack || lastBack)
            {
                doubleCards2[i].sprite = myRes.deck[52];
                doubleCards2[i].gameObject.SetActive(true);
                i++;
            }
            for (; i < 52; i++)
                doubleCards2[i].gameObject.SetActive(false);
        }
        else
        {
            for (i = 0; i < p; i++)
            {
                doubleCards[d2].sprite = myRes.deck[poker.data.deck[i]];
                doubleCards[d2].gameObject.SetActive(true);
                d2++;
            }
            if (addBack || lastBack)
            {
                doubleCards[d2].sprite = myRes.deck[52];
                doubleCards[d2].gameObject.SetActive(true);
                d2++;
            }
            for (; d2 < doubleCards.Length; d2++)
                doubleCards[d2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the four button labels in order; a single space is used for a button with no label.
    /// </summary>
    void setButtons(string bt1, string bt2, string bt3, string bt4)
    {
        buttons[0].text = bt1;
        buttons[1].text = bt2;
        buttons[2].text = bt3;
        buttons[3].text = bt4;
    }

    /// <summary>
    /// Clears every message line, then sets the texts and button labels for the current state and
    /// language. Setting blinkTimer to 3 at the end makes the next animePrizeAndMessage call redraw
    /// the lines at once, since its threshold is 0.7.
    /// </summary>
    void stateMessage()
    {
        for(int i = 0; i < msgLines.Length; i++)
        {
            messages[i].set(null, null, Color.black, Color.black, 0, false);
        }
        doubleChoose.gameObject.SetActive(false);
        switch (poker.getState())
        {
            case PokerState.BET:
                messages[1].set(" ", null, Color.yellow, Color.black, 0, true);
                messages[2].set(language.getPressPlay(), language.getPressBet(),
                    Color.cyan, Color.cyan, 3, true);
                if(language.getLanguage() == 1)
                    setButtons("APOSTAR"," "," ","JOGAR");
                else
                    setButtons("BET", " ", " ", "PLAY");

                // Leaving a hand for the BET state drops the prize highlight.
                prizeId = -1;
                break;
            case PokerState.CHANGE:
                if (language.getLanguage() == 1)
                {
                    messages[1].set("CLIQUE NAS CARTAS ", "OU PRESSIONE TROCAR ",
                        Color.yellow, Color.yellow, 3, true);
                    messages[2].set("PARA MANTER-LAS ", "PARA TROCAR-LAS ",
                        Color.yellow, Color.yellow, 3, true);
                    setButtons(" ", " ", " ", "TROCAR");
                }
                else
                {
                    messages[1].set("CLICK IN THE CARDS ", "OR PRESS CHANGE ",
                        Color.yellow, Color.yellow, 3, true);
                    messages[2].set("TO HOLD THEM ", "TO CHANGE THEN ",
                        Color.yellow, Color.yellow, 3, true);
                    setButtons(" ", " ", " ", "CHANGE");
                }
                break;
            case PokerState.PRIZE:
                if (poker.doubleByColor)
                {
                    if (language.getLanguage() == 1)
                    {
                        messages[4].set("DOBRE SEU PREMIO", "OU CREDITE VALOR",
                        Color.yellow, Color.yellow, 0, true);
                        // canDouble decides whether the double button gets a label.
                        if (poker.canDouble() != 0)
                            setButtons(" ", "PAGAR", "DOBRAR", " ");
                        else
                            setButtons(" ", "PAGAR", " ", " ");
                    }
                    else
                    {
                        messages[4].set("DOUBLE UP PRIZE", "OR TAKE PRIZE",
                        Color.yellow, Color.yellow, 0, true);
                        if (poker.canDouble() != 0)
                            setButtons(" ", "PAY", "DOUBLE", " ");
                        else
                            setButtons(" ", "PAY", " ", " ");
                    }
                }
                else
                {
                    if (language.getLanguage() == 1)
                    {
                        messages[1].set("          DOBRE SEU PREMIO", "          DOBRE SEU PREMIO",
                        Color.cyan, Color.yellow, 3, false);
                        messages[2].set("OU CREDITE VALOR          ", "OU CREDITE VALOR          ",
                        Color.yellow, Color.cyan, 3, true);
                        if (poker.canDouble() != 0)
                            setButtons(" ", "PAGAR", "DOBRAR", " ");
                        else
                            setButtons(" ", "PAGAR", " ", " ");
                    }
                    else
                    {
                        messages[1].set("         DOUBLE YOUR PRIZE", "         DOUBLE YOUR PRIZE",
                        Color.cyan, Color.yellow, 3, false);
                        messages[2].set("OR CREDIT THE VALUE       ", "OR CREDIT THE VALUE       ",
                        Color.yellow, Color.cyan, 3, true);
                        if (poker.canDouble() != 0)
                            setButtons(" ", "PAY", "DOUBLE", " ");
                        else
                            setButtons(" ", "PAY", " ", " ");
                    }
                }
                break;
            case PokerState.DOUBLE:
                if (poker.doubleByColor)
                {
                    doubleChoose2.text = string.Empty;
                    if (language.getLanguage() == 1)
                    {
                        messages[4].set("ESCOLHA COR", "VERMELHA OU PRETA", Color.yellow,Color.yellow,
                        0, true);
                        setButtons(" ", "VERMELHA", "PRETA", " ");
                    }
                    else
                    {
                        messages[4].set("CHOOSE COLOR", "RED OR BLACK", Color.yellow, Color.yellow,
                        0, true);
                        setButtons(" ", "RED", "BLACK", " ");
                    }
                }
                else
                {
                    if (language.getLanguage() == 1)
                    {
                        // Higher-or-lower rules: 8 or above counts as higher, 6 or below as lower,
                        // and 7 is a tie.
                        messages[1].set("MAIOR: 8 OU MAIOR ", " ", Color.yellow, Color.yellow, 0, true);
                        messages[2].set("MENOR: 6 OU MENOR ", " ", Color.yellow, Color.cyan, 0, true);
                        messages[3].set("         7 EMPATA ", " ", Color.yellow, Color.cyan, 0, true);
                        setButtons(" ", "MAIOR", "MENOR", " ");
                    }
                    else
                    {
                        messages[1].set("BIGGER: 8 OR BIGGER", " ", Color.yellow, Color.yellow, 0, true);
                        messages[2].set("LOWER:  6 OR LOWER ", " ", Color.yellow, Color.cyan, 0, true);
                        messages[3].set("          7 EVEN     ", " ", Color.yellow, Color.cyan, 0, true);
                        setButtons(" ", "BIGGER", "LOWER", " ");
                    }
                }
                break;
        }
        blinkTimer = 3;
    }

    /// <summary>
    /// Sets each card whose bit is clear in hold to the face-down image and leaves held cards as
    /// they are. For example, hold 0b00101 keeps cards 0 and 2 and turns cards 1, 3 and 4 face
    /// down.
    /// </summary>
    void updateCardsHold(byte hold)
    {
        for (int i = 0; i < 5; i++)
        {
            if ((hold & (1 << i)) == 0)
                cardHand[i].sprite = myRes.deck[52];
        }
        cardTimer = 0;
    }
    void animePrizeAndMessage()
    {
        // Runs once every 0.7 seconds and flips blinkOn each time. The highlighted prize row swaps
        // between a coloured background with black text and no background with coloured text.
        if (blinkTimer > 0.7f)
        {
            blinkTimer = 0;
            blinkOn = !blinkOn;
            if (prizeId >= 0)
            {
                prizeTableBack[prizeId].color = prizeColor[prizeId];
                prizeTableBack[prizeId].gameObject.SetActive(blinkOn);
                prizeValue[prizeId].color = blinkOn ? Color.black : prizeColor[prizeId];
                prizeName[prizeId].color = blinkOn ? Color.black : prizeColor[prizeId];
            }
            //animate messages
            for (int i = 0; i < msgLines.Length; i++)
            {
                // changeTime 0 redraws the line on every tick. Otherwise the line is redrawn every
                // changeTime ticks, showing the second text when blinkOn is set and the first text
                // when it is not.
                messages[i].changePass++;
                if ((messages[i].changePass >= messages[i].changeTime) ||
                    (messages[i].changeTime == 0))
                {
                    messages[i].changePass = 0;
                    string txt = null;
                    Color c;
                    if (blinkOn)
                    {
                        txt = messages[i].message2;
                        c = messages[i].color2;
                        // A line with no second text and a changeTime of 0 keeps showing its first
                        // text rather than going blank on the blink phase.
                        if ((txt == null)&&(messages[i].changeTime == 0))
                        {
                            txt = messages[i].message1;
                            c = messages[i].color1;
                        }
                    }
                    else
                    {
                        txt = messages[i].message1;
                        c = messages[i].color1;
                    }
                    // A null text is written as a single space, and its colour and alignment are
                    // left as they were.
                    if(txt == null)
                        msgLines[i].text = " ";
                    else
                    {
                        msgLines[i].text = txt;
                        msgLines[i].color = c;
                        msgLines[i].alignment = messages[i].alignRight ?
                                                 TextAnchor.MiddleRight :
                                                 TextAnchor.MiddleLeft;
                    }
                }
            }

        }
    }

    void animeCards()
    {
        // Every 0.06 seconds while locked, flips the first card whose sprite differs from myCard,
        // so cards appear left to right. Held cards already match and are skipped.
        if ((cardTimer > 0.06) && lockForChange)
        {
            int i;
            for (i=0; i < 5; i++)
            {
                if (cardHand[i].sprite != myRes.deck[myCard[i]])
                {
                    cardHand[i].sprite = myRes.deck[myCard[i]];
                    audioCtrl.play(audioCtrl.card, 0.5f);
                    break;
                }
            }
            cardTimer = 0;
            // The reveal ends on the tick that flips the fifth card (i is 4 on break) or when no
            // card differs (i reaches 5). Only then is the prize highlight taken from poker data
            // and a sound played: a warning in CHANGE, or that prize's sound otherwise.
            if(i >= 4)
            {
                lockForChange = false;
                blinkTimer = 5;
                blinkOn = false;

                prizeId = poker.data.prizeId;
                if (prizeId >= 0)
                {
                    if(poker.getState() == PokerState.CHANGE)
                        audioCtrl.play(audioCtrl.warn, 1);
                    else
                        audioCtrl.play(audioCtrl.prize[prizeId], 1);
                }
            }
        }
    }

    void animeDoubleWin()
    {
        // winTimer below zero means the win banner is hidden; once shown, it is hidden again after
        // 2 seconds.
        if (winTimer < 0)
            return;
        winTimer += Time.deltaTime;
        if(winTimer > 2)
        {
            doubleWin.SetActive(false);
            doubleWin2.SetActive(false);
            winTimer = -1;
        }
    }

    void showDoubleWin()
    {
        doubleWin.SetActive(true);
        doubleWin2.SetActive(true);
        winTimer = 0;
    }
    // Update is called once per frame
    void Update()
    {
        // Both timers grow every frame and are reset by the animations that use them.
        blinkTimer += Time.deltaTime;
        cardTimer += Time.deltaTime;
        animePrizeAndMessage();
        animeCards();
        animeDoubleWin();
        //avoid stuck
        if (poker.getState() == PokerState.FOUR2)
            poker.data.state = PokerState.FOUR;
    }



    /// <summary>
    /// Builds the hold mask from the active hold markers, with bit i for card i. For example,
    /// markers 0 and 3 give 0b01001, which is 9.
    /// </summary>
    byte getHold()
    {
        byte r = 0;
        for(int i = 0; i< 5; i++)
        {
            if(holdHand[i].gameObject.activeSelf)
            {
                r |= (byte)(1 << i);
            }
        }
        return r;
    }

    void clearHold()
    {
        for (int i = 0; i < 5; i++)
        {
            holdHand[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True if any position is meant to be face up, that is, not code 52.
    /// </summary>
    bool hasCardOpen()
    {
        for (int i = 0; i < 5; i++)
        {
            if (myCard[i] != 52)
                return (true);
        }
        return false;

    }
    /// <summary>
    /// In BET state, a press after a finished hand first turns the cards face down and returns to
    /// the main hand screen without dealing. The next press deals, and the new hand is then
    /// revealed card by card.
    /// </summary>
    void draw()
    {
        if(lockForChange)
            return;
        if(hasCardOpen())
        {
            if (!poker.doubleByColor)
            {
                doubleGroup.SetActive(false);
                handGroup.SetActive(true);
            }
            else
            {
                doubleGame.SetActive(false);
                mainGame.SetActive(true);
            }
            updateCards(true, true);
        }
        else
        {
            if (poker.deal() != 0)
                return;
            updateCards(false, false);
            updateValues();
            stateMessage();
        }
    }

    /// <summary>
    /// Order matters: clearing holds and turning the replaced cards face down comes before
    /// updateCards(false, false), so animeCards reveals only the new cards.
    /// </summary>
    void change(byte hold)
    {
        if (poker.change(hold) != 0)
            return;
        prizeId = -1;
        clearHold();
        updateValues();
        updateCardsHold(hold);
        updateCards(false, false);
        stateMessage();
    }

    void doSimulator()
    {
        scrSimulator.SetActive(true);
        simText.text = "RUNNING\n";
        StartCoroutine(doSimulatorLoop());
    }

    /// <summary>
    /// Plays up to lastHand hands with no display, feeding poker by state and topping up credit by
    /// 1000 whenever it is short. The FOUR2 state sets hands to 99999, which ends the loop at once.
    /// </summary>
    IEnumerator doSimulatorLoop()
    {
        int lastHand = 50000;
        int escape = 0;
        long lastYield = 0;
        yield return new WaitForSeconds(0.001f);

        do
        {
            switch(poker.getState())
            {
                case PokerState.IDLE:
                    poker.data.credit += 1000;
                    poker.data.state = PokerState.BET;
                    break;
                case PokerState.BET:
                    if(poker.data.credit < poker.getBetPrice())
                        poker.data.credit += 1000;
                    poker.deal();
                    break;
                case PokerState.CHANGE:
                    poker.change(poker.simHold());
                    break;
                case PokerState.FOUR2:
                    Debug.Log("FOUR");
                    poker.hands = 99999;
                    break;
                case PokerState.PRIZE:
                    poker.pay();
                    break;

            }
            // Yields once for every 5000 hands so the progress text can show. lastYield stops a
            // repeat yield while the hand count stays the same over several loop passes.
            if ((poker.hands % 5000) == 0)
            {
                if (lastYield != poker.hands)
                {
                    simText.text += "running " + poker.hands + " state " + poker.data.state + "\n";

                    yield return new WaitForSeconds(0.001f);
                    lastYield = poker.hands;
                }
            }
            escape++;
            // Hard stop after ten times lastHand passes (500000), whatever the hand count.
            if (escape > (lastHand * 10))
                break;
        } while (poker.hands < lastHand);
        simText.text = poker.textResult();
    }

    public void onClickDraw()
    {
        if (poker.simulator)
        {
            doSimulator();
            return;
        }
        if (poker.getState() == PokerState.BET)
        {
            // The 20th play press loads an ad if none is ready. The 40th shows the ad instead of
            // drawing and resets the count, so that press deals nothing.
            playCount++;
            if (playCount == 20)
                checkInterstitial();
            if (playCount >= 40)
            {
                showInterstitial();
                playCount = 0;
            }
            else
            {
                audioCtrl.click();
                draw();
            }
        }
        else if (poker.getState() == PokerState.CHANGE)
        {
            audioCtrl.click();
            change(getHold());
        }

    }

    /// <summary>
    /// Hold markers toggle only while cards can be changed. id indexes holdHand and must be 0 to 4.
    /// </summary>
    public void onClickHold(int id)
    {
        if (poker.getState() != PokerState.CHANGE)
            return;

        audioCtrl.play(audioCtrl.hold, 1.0f);
        holdHand[id].gameObject.SetActive(!holdHand[id].gameObject.activeSelf);
    }

    /// <summary>
    /// choose is 100 or 101; onClickDouble sends 100 and onClickPay sends 101. In higher-or-lower
    /// mode 100 is lower and 101 is bigger; in red-or-black mode 101 is red and 100 is black. The
    /// multiplier from before the call decides the result: 0 means lost, larger means won, and
    /// unchanged plays the tie sound.
    /// </summary>
    void chooseDouble(byte choose)
    {
        short lastM = poker.data.multiplier;
        if (poker.doubleUp(choose) != 0)
            return;
        if (poker.data.multiplier == 0)
            audioCtrl.play(audioCtrl.error, 1.0f);
        else if(poker.data.multiplier > lastM)
            {
                // A win that leaves the state other than PRIZE plays the win-all sound. Otherwise
                // the win sound alternates with the parity of deckPos.
                if(poker.getState() != PokerState.PRIZE)
                    audioCtrl.play(audioCtrl.winAll, 1.0f);
                else
                    audioCtrl.play((poker.data.deckPos % 2) == 0?audioCtrl.double1:audioCtrl.double2,
                                    1.0f);
            }
        else
            audioCtrl.play(audioCtrl.seven, 1.0f);
        updateValues();
        updateDoubleCards(false, false);
        stateMessage();
        if((choose == 100)||(choose == 101))
        {
            if (poker.doubleByColor)
            {
                if (language.getLanguage() == 1)
                {
                    doubleChoose2.text = (choose == 101) ? "ESCOLHA: VERMELHA" : "ESCOLHA: PRETA";
                }
                else
                {
                    doubleChoose2.text = (choose == 101) ? "YOU: RED" : "YOU: BLACK";
                }
            }
            else
            {
                if (language.getLanguage() == 1)
                {
                    doubleChoose.text = (choose == 100) ? "VOCÊ ESCOLHEU MENOR" : "VOCÊ ESCOLHEU MAIOR";
                }
                else
                {
                    doubleChoose.text = (choose == 100) ? "YOUR CHOICE: LOWER" : "YOUR CHOICE: BIGGER";
                }
            }
            doubleChoose.gameObject.SetActive(true);
        }
        // Compares against the multiplier captured before doubleUp.
        if(poker.data.multiplier > lastM)
            showDoubleWin();
        
    }

    /// <summary>
    /// After a successful goDouble, the cards drawn so far are laid out with a face-down card next,
    /// and the view switches to the double screen for the mode.
    /// </summary>
    void goDouble()
    {
        if (poker.goDouble() != 0)
            return;
        updateDoubleCards(false, true);
        if (!poker.doubleByColor)
        {
            handGroup.SetActive(false);
            doubleGroup.SetActive(true);
        }
        else
        {
            mainGame.SetActive(false);
            doubleGame.SetActive(true);
        }
        stateMessage();
    }

    /// <summary>
    /// After a successful pay, the view goes back to the main hand screen and the credit shown is
    /// refreshed.
    /// </summary>
    void pay()
    {
        if (poker.pay() != 0)
            return;
        audioCtrl.play(audioCtrl.coin, 1.0f);
        if (!poker.doubleByColor)
        {
            handGroup.SetActive(true);
            doubleGroup.SetActive(false);
        }
        else
        {
            mainGame.SetActive(true);
            doubleGame.SetActive(false);
        }
        updateValues();
        stateMessage();
    }

    public void onClickPay()
    {
        if (poker.getState() == PokerState.PRIZE)
        {
            audioCtrl.click();
            pay();
        }
        else if (poker.getState() == PokerState.DOUBLE)
        {
            audioCtrl.click();
            chooseDouble(101);
        }
    }

    public void onClickDouble()
    {
        audioCtrl.click();
        if (poker.getState() == PokerState.PRIZE)
        {
            audioCtrl.click();
            goDouble();
        }
        else if (poker.getState() == PokerState.DOUBLE)
        {
            audioCtrl.click();
            chooseDouble(100);
        }

    }

    /// <summary>
    /// The bet steps through 1 to 10 and wraps, so 10 goes back to 1. It is saved at once, and the
    /// prize colours are rebuilt because they depend on the bet.
    /// </summary>
    public void onClickBet()
    {
        if (poker.getState() != PokerState.BET)
            return;
        audioCtrl.click();
        audioCtrl.play(audioCtrl.bet, 1.0f);
        poker.data.bet++;
        if (poker.data.bet > 10)
            poker.data.bet = 1;
        poker.save();
        createColorList();
        updateValues();

    }

    /// <summary>
    /// An ad that has not loaded is not shown; a load is requested in either case.
    /// </summary>
    void showInterstitial()
    {
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // An interstitial object is used once, so a shown one is destroyed and replaced.
                interstitial.Destroy();
                CreateInterstitial();
            }
            RequestInterstitial();
        }
    }

    void checkInterstitial()
    {
        if (interstitial == null)
            return;
        if (!interstitial.IsLoaded())
        {
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Switches to the menu screen, may show a loaded interstitial, and resets the menu to its main
    /// page.
    /// </summary>
    public void onClickMenu()
    {
        audioCtrl.click();
        scrMenu.SetActive(true);
        scrGame.SetActive(false);
        showInterstitial();

        menu.onClickBack();
    }
}
