/*
 * Runs the menu screen that sits beside the game. It animates the logo colour, switches between
 * the main, credit and two help pages, and keeps the credit page's daily-credit button text
 * current. Credit added here, as daily credit or as a reward for a finished rewarded video, is
 * written straight into the shared Poker data. Manager.updateValues is called when play resumes. A
 * bottom banner ad is created at start, hidden on the credit page and shown again on return to the
 * main page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class Menu : MonoBehaviour {

    public Text logo;
    public Text creditText;
    public Text dailyText;
    public GameObject scrMenu;
    public GameObject scrGame;
    public GameObject menuMain;
    public GameObject menuCredit;
    public GameObject menuHelp1;
    public GameObject menuHelp2;
    public Manager manager;
    public Poker poker;
    public AudioCtrl audiCtrl;
    private BannerView bannerView;
    /// <summary>
    /// Logo and daily-button timers, in seconds, grown by Time.deltaTime.
    /// </summary>
    double logoTimer = 0;
    int logoColor = 0;
    double dailyTimer = 0;
    Color[] colorList = new Color[5];
    // Use this for initialization
    void Start () {
        // Five logo colours cycled in order by animeLogo.
        colorList[0] = new Color(1f, 0f, 1f, 1f);
        colorList[1] = new Color(1f, 0f, 0f, 1f);
        colorList[2] = new Color(0f, 1f, 1f, 1f);
        colorList[3] = new Color(1f, 1f, 0f, 1f);
        colorList[4] = new Color(0f, 1f, 0f, 1f);
        
        onClickBack();
        createBanner();
    }

    void createBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    void animeLogo()
    {
        logoTimer += Time.deltaTime;
        // Every 0.6 seconds the logo moves to the next of the five colours, wrapping from 4 back
        // to 0.
        if(logoTimer > 0.6)
        {
            logoTimer = 0;
            logoColor = (logoColor + 1) % 5;
            logo.color = colorList[logoColor];
        }
    }

    // Update is called once per frame
    void Update () {
        // The daily button text is refreshed from here without force, so it only changes while the
        // credit page is open.
        animeLogo();

        updateDailyButton(false);
    }

    /// <summary>
    /// Splits a count of seconds into hours, minutes and seconds with no padding and no unit after
    /// the seconds. For example, 3725 gives "1h2m5".
    /// </summary>
    string secondsToStr(uint time)
    {
        uint h, m, s;
        h = time / 3600;
        m = (time % 3600) / 60;
        s = time % 60;
        string r = h.ToString() + "h";
        r += m.ToString() + "m";
        r += s.ToString();

        return r;
    }

    void updateDailyButton(bool force)
    {
        dailyTimer += Time.deltaTime;
        if(!force)
        {
            // Without force, the refresh is skipped until dailyTimer has reached one second, and
            // also whenever the credit page is hidden.
            if ((dailyTimer < 1) || (!menuCredit.activeSelf))
                return;
        }
        creditText.text = manager.ToCredit(poker.data.credit);
        // Three outcomes: daily credit can be claimed, showing the amount; a wait time is left,
        // showing it; or neither, with the timer at 0, showing the high-credit text.
        if (poker.canDailyCredit())
        {
            dailyText.text = manager.language.getRescue() + "\n" + manager.ToCredit(Poker.DAILY_VALUE);
        }
        else
        {
            uint t = poker.getDailyTimer();
            if (t != 0)
            {
                dailyText.text = manager.language.getWait() + "\n" + secondsToStr(t);
            }
            else
            {
                dailyText.text = manager.language.getHighCredit();
            }
        }
    }

    public void onClickPlay()
    {
        audiCtrl.click();
        // The credit may have grown on the menu (daily credit, video).
        manager.updateValues();
        scrGame.SetActive(true);
        scrMenu.SetActive(false);
    }

    public void onClickCredit()
    {
        bannerView.Hide();
        audiCtrl.click();
        updateDailyButton(true);
        menuCredit.SetActive(true);
        menuMain.SetActive(false);
        menuHelp1.SetActive(false);
        menuHelp2.SetActive(false);

    }
    public void onClickDaily()
    {
        // A nonzero return means no credit was added, so the text is left as it is.
        if (poker.addDailyCredit() != 0)
            return;
        audiCtrl.click();
        updateDailyButton(true);
    }

    public void onClickVideo()
    {
        Debug.Log("Video");
        OnWatchVideo();
    }

    /// <summary>
    /// Only logs the index; nothing is bought here.
    /// </summary>
    public void onClickBuy(int idx)
    {
        Debug.Log("Store + "+idx);

    }


    public void onClickHelp()
    {
        audiCtrl.click();
        menuHelp1.SetActive(true);
        menuCredit.SetActive(false);
        menuMain.SetActive(false);
        menuHelp2.SetActive(false);
    }

    public void onClickHelpNext()
    {
        audiCtrl.click();
        menuHelp2.SetActive(true);
        menuHelp1.SetActive(false);
        menuCredit.SetActive(false);
        menuMain.SetActive(false);
    }

    public void onClickBack()
    {
        // bannerView is still null when Start calls this before createBanner, and possibly when
        // Manager calls it first, so the banner is shown only once it exists.
        if (bannerView != null)
            bannerView.Show();
        Debug.Log("back");
        audiCtrl.click();
        menuMain.SetActive(true);
        menuHelp2.SetActive(false);
        menuHelp1.SetActive(false);
        menuCredit.SetActive(false);
      
    }

    public void OnWatchVideo()
    {
        // Nothing happens if the rewarded video placement is not ready.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }


    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video adds credit: 5000 hundredths, shown by ToCredit as 50.00.
            // Skipped or failed videos add nothing.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                poker.addExternalCredit(5000);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Both handlers open a fixed web address through Application.OpenURL.
    /// </summary>
    public void onMoreGamesClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Melritra");
    }

    public void onFollowUsClick()
    {
        Application.OpenURL("https://www.facebook.com/melritramobile/");
    }


}
