/*
 * Plays the game end to end through a text-command host and checks scene objects, animator states,
 * image fills and saved keys. Each test starts from reset static game data and no saved file, then
 * starts the host and feeds it command lines such as waits, clicks, pointer presses and key
 * presses. Play runs the lines in order. SeedFor picks a Random seed so that chosen eggs and
 * prizes come up. Output captures what the game prints to the console. WinMiniGame chains
 * StartAtStage3, SeedFor and OpenEgg to reach a mini-game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, played through the example's scene and commands.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        FirstValues();
        GameManager.isShowADS = false;
        // With the file gone, Load returns an empty dictionary, so every HasKey is false until the
        // game saves something.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Restores first-run values: tutorial flags at 1 and prize arrays zeroed at sizes 5, 5 and 15.
    /// The restart test also calls it mid-test to act as a fresh run while the saved file stays on
    /// disk.
    /// </summary>
    static void FirstValues()
    {
        GlobalData.IsFirstGame = true;
        GlobalData.PriceGirl = new int[5];
        GlobalData.PriceDog = new int[5];
        GlobalData.PriseOther = new int[15];
        GlobalData.IsTutorialStage1 = GlobalData.IsTutorialStage2 = GlobalData.IsTutorialStage3 = 1;
        GlobalData.IsTutorialCollection = GlobalData.IsTutorialGirlGame = GlobalData.IsTutorialDogGame = 1;
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Host.Run(line);
    }

    /// <summary>
    /// For example, Times(8, "click Stage3.TapEgg") plays eight identical clicks in a row.
    /// </summary>
    static void Times(int count, string line) => Play(Enumerable.Repeat(line, count).ToArray());

    static GameObject Find(string name) => GameScene.Find(name);

    static Image Image(string name) => Find(name).GetComponent<Image>();

    static string State(string name) => Find(name).GetComponent<Animator>().state;

    /// <summary>
    /// Swaps the console writer for a StringWriter and returns the text the action printed.
    /// </summary>
    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps a failing action from leaving Console redirected for
            // later tests.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Seeds Random so that the game's next draws, made in this order, are the wanted ones.</summary>
    static void SeedFor(Func<bool> draws)
    {
        // Tries seeds 1, 2, 3 and so on, reseeding each time and running the predicate. The
        // predicate uses up draws, so the winning seed is set again afterwards. The game's own
        // draws then replay the same sequence. For example, with draws as Range(0, 11) == 1, the
        // first seed whose first draw gives 1 is kept.
        int seed = 0;
        do
            UnityEngine.Random.InitState(++seed);
        while (!draws());
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>
    /// The 4.6 second wait covers loading. The loading test shows Stage1 is not yet open at 3.9
    /// seconds but is at 4.6. Each NextLevel then moves one stage on, Stage1 to Stage2 and Stage2
    /// to Stage3.
    /// </summary>
    static void StartAtStage3()
    {
        Host.Start();
        Play("wait 4.6", "click GameManager.NextLevel", "wait 0.6", "click GameManager.NextLevel", "wait 0.6");
    }

    /// <summary>
    /// Eight taps are needed; the Stage3 test shows seven leave the egg closed.
    /// </summary>
    static void OpenEgg(int number)
    {
        Play("click Stage3.SelectedEggs " + number, "wait 0.6");
        Times(8, "click Stage3.TapEgg");
        Play("wait 1.2");
    }

    /// <summary>The first egg draws the collectible; its mini-game opens and the prize is saved.</summary>
    static int WinMiniGame(int draw, string game, string key)
    {
        // The draw argument is the value the first Range(0, 11) must return: 0 leads to the girls'
        // game and 1 to the dogs' game.
        StartAtStage3();
        SeedFor(() => UnityEngine.Random.Range(0, 11) == draw);
        OpenEgg(1);
        // Single throws unless exactly one of game0 to game4 is active. Its index becomes the
        // number in names like Girl{n}Part0.
        int number = Enumerable.Range(0, 5).Single(i => Find(game + i).activeSelf);
        Assert.True(PlayerPrefs.HasKey(key + " " + number));
        return number;
    }

    [Fact]
    public void LoadingOpensStage1WhenTheBarIsFullAndStopsAtHalfWithoutNetwork()
    {
        Host.Start();
        Play("wait 3.9");
        Assert.False(Find("Stage1").activeSelf);
        Play("wait 0.7");
        Assert.True(Find("Stage1").activeSelf);
        Assert.False(Find("LoadingWindow").activeSelf);

        Host.Start();
        // Without network, NoNetwork is still hidden at 1.9 seconds and shown by 4.9. By then the
        // bar has stopped at half, within 0.02.
        Play("net none", "wait 1.9");
        Assert.False(Find("NoNetwork").activeSelf);
        Play("wait 3");
        Assert.True(Find("NoNetwork").activeSelf);
        Assert.Equal(0.5f, Image("LoadBarImage").fillAmount, 0.02f);
        Assert.False(Find("Stage1").activeSelf);

        // After network returns, the restart hides the message, and a further 4.6 seconds reach
        // Stage1.
        Play("net lan", "click LoadingManager.RestartButton", "wait 0.5");
        Assert.False(Find("NoNetwork").activeSelf);
        Play("wait 4.6");
        Assert.True(Find("Stage1").activeSelf);
    }

    [Fact]
    public void Stage1TapsFillTheBarAndTheDriveEndsInStage2()
    {
        Host.Start();
        Play("wait 4.6");
        Assert.Equal("anim 1", State("Tutorial"));
        Play("click Stage1.Tap");
        Assert.False(Find("Tutorial").activeSelf);
        Assert.True(PlayerPrefs.HasKey("IsTutorialStage1"));

        // This loop taps 66 times, 0.02 seconds apart. With the tap above, that makes 67 taps
        // before BuildObj is hidden.
        for (int tap = 1; tap < 67; tap++)
            Play("click Stage1.Tap", "wait 0.02");
        Play("wait 1");
        Assert.False(Find("BuildObj").activeSelf);

        // One more tap after the bar is full starts the drive, and 2 seconds later Stage2 is
        // showing.
        Play("click Stage1.Tap", "wait 2");
        Assert.True(Find("Stage2").activeSelf);
        Assert.False(Find("Stage1").activeSelf);
    }

    [Fact]
    public void Stage2OnlyALongSwipeCutsTheBoxAndTheFourthTapOpensIt()
    {
        Host.Start();
        Play("wait 4.6", "click GameManager.NextLevel", "wait 0.6");
        Assert.Equal("anim 2", State("Tutorial"));
        Play("click Stage2.ButtonSpawnBox", "wait 1.2");
        Assert.True(Find("Box").activeSelf);
        Assert.Equal("anim 3", State("Tutorial"));

        // A swipe of 1.5 units to the right leaves CutImage at 0, so the four taps after it do not
        // open the box.
        Play("down 1 1", "up 2.5 1", "wait 0.5");
        Times(4, "click Stage2.TapBox");
        Play("wait 0.6");
        Assert.Equal(0f, Image("CutImage").fillAmount);
        Assert.False(Find("OpenedBox").activeSelf);

        // A swipe of 2 units upward fills CutImage and moves the tutorial on.
        Play("down 1 1", "up 1 3", "wait 0.5");
        Assert.Equal(1f, Image("CutImage").fillAmount);
        Assert.Equal("anim 4", State("Tutorial"));
        // Taps made before the cut are not counted: three taps after it leave the box closed, and
        // only the fourth opens it.
        Times(3, "click Stage2.TapBox");
        Play("wait 0.6");
        Assert.True(PlayerPrefs.HasKey("IsTutorialStage2"));
        Assert.False(Find("OpenedBox").activeSelf);
        Play("click Stage2.TapBox", "wait 0.6");
        Assert.True(Find("OpenedBox").activeSelf);
    }

    [Fact]
    public void LeavingStage2ShowsTheBannerAndEverySecondChangeTheInterstitial()
    {
        Host.Start();
        Play("wait 4.6");
        // Leaving Stage1 prints no ad. Leaving Stage2 prints both the banner and the interstitial.
        string first = Output(() => Play("click GameManager.NextLevel", "wait 0.6"));
        Assert.True(Find("Stage2").activeSelf);
        Assert.False(Find("Stage1").activeSelf);
        Assert.DoesNotContain("Banner", first);
        Assert.DoesNotContain("Interstitial", first);

        string second = Output(() => Play("click GameManager.NextLevel", "wait 0.6"));
        Assert.True(Find("Stage3").activeSelf);
        Assert.Contains("Banner ca-app-pub-3940256099942544/6300978111 shown", second);
        Assert.Contains("Interstitial ca-app-pub-3940256099942544/1033173712 shown", second);

        // Once closed, the interstitial was requested again.
        Assert.Contains("Interstitial", Output(() => UnityEngine.Object.FindObjectOfType<Admob_Runner>().ShowInterstitial()));
    }

    [Fact]
    public void Stage3EightTapsOpenAnEggAndTheSixthEggStartsTheNextRoundAtStage1()
    {
        StartAtStage3();
        Assert.Equal("anim 5", State("Tutorial"));
        for (int egg = 1; egg <= 6; egg++)
        {
            // The short-circuit follows the game's draw order: while the tutorial flag is 1, the 0
            // to 20 draw is skipped. Otherwise it must be above 5, since 5 or less gives a gold
            // egg. The 0 to 11 draw must be 2 or more, because 0 and 1 start the mini-games.
            SeedFor(() => (GlobalData.IsTutorialStage3 == 1 || UnityEngine.Random.Range(0, 20) > 5) && UnityEngine.Random.Range(0, 11) >= 2);
            Play("click Stage3.SelectedEggs " + egg, "wait 0.6");
            Times(7, "click Stage3.TapEgg");
            Play("wait 1");
            Assert.False(Find("CompliteObj").activeSelf);
            Play("click Stage3.TapEgg", "wait 0.6");
            Assert.True(Find("CompliteObj").activeSelf);
            // The sprite's second space-separated word is the prize index, used in the saved key
            // "PriseOther N".
            string prize = Image("CompliteObjImagePrise").sprite.name;
            Assert.True(PlayerPrefs.HasKey("PriseOther " + prize.Split(' ')[1]));
            Play("click Stage3.OkeyButton", "wait 2.3");
        }
        Assert.True(PlayerPrefs.HasKey("IsTutorialStage3"));

        // After the sixth egg, 0.1 seconds more starts a new round at Stage1 with the bar emptied.
        Play("wait 0.1");
        Assert.False(GlobalData.IsFirstGame);
        Assert.True(Find("Stage1").activeSelf);
        Assert.False(Find("LoadingWindow").activeSelf);
        Assert.Equal(0f, Image("LoadBarImage").fillAmount);
    }

    [Fact]
    public void GoldEggTapsWaitForTheRewardedVideoAndExitClosesTheEgg()
    {
        // Saving the key before start clears the tutorial flag on load, as the restart test shows.
        // The game then makes the gold-egg draw.
        PlayerPrefs.SetInt("IsTutorialStage3", 0);
        StartAtStage3();
        // The first draw picks a gold egg; the second must be at least 2.
        SeedFor(() => UnityEngine.Random.Range(0, 20) <= 5 && UnityEngine.Random.Range(0, 3) >= 2);
        Play("click Stage3.SelectedEggs 1", "wait 0.6");
        Assert.True(Find("ButtonsDLC").activeSelf);
        Times(8, "click Stage3.TapEgg");
        Play("wait 1");
        // Without the video, eight taps leave the gold wrapper on and give no prize.
        Assert.Equal("gold wrapper 0", Image("Wrapper").sprite.name);
        Assert.False(Find("CompliteObj").activeSelf);

        Assert.Contains("Rewarded video", Output(() => Play("click Stage3.Buttons Video", "wait 0.1")));
        Assert.Equal("Close", State("ButtonsDLC"));
        // The shared video, loaded again on its close, keeps one close handler of the runner.
        Admob_Runner runner = UnityEngine.Object.FindObjectOfType<Admob_Runner>();
        // Reads the private OnAdClosed event field of the shared RewardBasedVideoAd instance
        // through reflection, so its invocation list can be counted.
        Delegate closed = (Delegate)typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetField("OnAdClosed",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GoogleMobileAds.Api.RewardBasedVideoAd.Instance);
        Assert.Single(closed.GetInvocationList(), d => d.Target == runner);
        // After the video, eight taps open the gold egg.
        Times(8, "click Stage3.TapEgg");
        Play("wait 1");
        Assert.True(Find("CompliteObj").activeSelf);
        Play("click Stage3.OkeyButton", "wait 2.3");

        for (int egg = 2; egg <= 6; egg++)
        {
            // Each of eggs 2 to 6 is seeded to be gold, so the Exit button is offered. Exit closes
            // the egg and hides it from the row.
            SeedFor(() => UnityEngine.Random.Range(0, 20) <= 5);
            Play("click Stage3.SelectedEggs " + egg, "wait 0.6", "click Stage3.Buttons Exit", "wait 0.5");
            Assert.False(Find("OpenedEgg").activeSelf);
            Assert.False(Find("Egg" + egg).activeSelf);
        }
        // Leaving the sixth egg ends the round too.
        Play("wait 0.5");
        Assert.True(Find("Stage1").activeSelf);
    }

    [Fact]
    public void GirlsGamePartsStayOnlyOnTheirOwnSlotsAndTheDialogShowsTheGirl()
    {
        int girl = WinMiniGame(0, "GirlsGame", "PriceGirl");

        // Selects the part, then presses and releases the pointer at the target point.
        void Drag(int part, Vector3 to) => Play("click GirlsGame.SelectedPart Girl" + girl + "Part" + part,
            $"down {to.x} {to.y}", $"up {to.x} {to.y}");
        Vector3 Slot(int slot) => Find("Girl" + girl + "Slot" + slot).transform.position;
        Vector3 start = Find("Girl" + girl + "Part0").transform.position;

        // A part dropped on another part's slot goes back: its x returns to the start.
        Drag(0, Slot(1));
        Assert.Equal(start.x, Find("Girl" + girl + "Part0").transform.position.x);
        // A drop 1.2 units above its own slot also misses: y returns to the start, and the part
        // stays visible.
        Drag(0, new Vector3(Slot(0).x, Slot(0).y + 1.2f, 0));
        Assert.Equal(start.y, Find("Girl" + girl + "Part0").transform.position.y);
        Assert.True(Find("Girl" + girl + "Part0").activeSelf);

        // Each part dropped on its own slot is taken; the last one is hidden before the dialog
        // opens 0.6 seconds later.
        for (int part = 0; part < 3; part++)
            Drag(part, Slot(part));
        Assert.False(Find("Girl" + girl + "Part2").activeSelf);
        Play("wait 0.6");
        Assert.True(Find("CompliteObj").activeSelf);
        Assert.Equal("girl " + girl, Image("CompliteObjImagePrise").sprite.name);
    }

    [Fact]
    public void DogGameTurnsPiecesAndTheDialogShowsTheDogWhenAllStandAtZero()
    {
        int dog = WinMiniGame(1, "DogGame", "PriceDog");

        Transform first = Find("Dog" + dog + "Piece0").transform;
        float before = first.eulerAngles.z;
        Play("click DogGame.RotatePart Dog" + dog + "Piece0");
        // Each click adds 270 degrees modulo 360, a quarter turn back: 0 becomes 270, and 90
        // becomes 0.
        Assert.Equal((before + 270) % 360, first.eulerAngles.z);
        // An angle read back just under 90 still turns to 0.
        first.rotation = Quaternion.Euler(new Vector3(0, 0, 89.999f));
        Play("click DogGame.RotatePart Dog" + dog + "Piece0");
        Assert.Equal(0, first.eulerAngles.z);

        // Each piece is clicked until its angle reads 0. Just before the last piece, a 0.6 second
        // wait checks that the dialog is still closed while one piece is off zero.
        for (int piece = 0; piece < 4; piece++)
        {
            if (piece == 3)
            {
                Play("wait 0.6");
                Assert.False(Find("CompliteObj").activeSelf);
            }
            while (Find("Dog" + dog + "Piece" + piece).transform.eulerAngles.z != 0)
                Play("click DogGame.RotatePart Dog" + dog + "Piece" + piece);
        }
        Play("wait 0.6");
        Assert.True(Find("CompliteObj").activeSelf);
        Assert.Equal("dog " + dog, Image("CompliteObjImagePrise").sprite.name);
    }

    [Fact]
    public void CollectionDrawsWonPrizesWhiteAndASwipeSnapsToTheNearestWindow()
    {
        // The value is saved before start, so the collection shows Girls2 white and unwon prizes
        // black.
        PlayerPrefs.SetInt("PriceGirl 2", 1);
        Host.Start();
        Play("wait 4.6", "click Stage1.OpenCollection", "wait 0.6");
        Assert.True(Find("Collection").activeSelf);
        Assert.True(Image("Girls2").color == Color.white);
        Assert.True(Image("Girls0").color == Color.black);
        Assert.True(Image("Dogs2").color == Color.black);
        Assert.True(Find("Tutorial").activeSelf);

        // A swipe of 800 units to the left snaps the content to the second window, and only
        // Window1 plays Spawn. It also ends the collection tutorial and saves its key.
        Play("down 100 0", "up -700 0", "wait 2");
        Assert.Equal(-1200.177f, GameScene.content.localPosition.x, 0.1f);
        Assert.Equal("Spawn", State("Window1"));
        Assert.All(new[] { 0, 2, 3, 4 }, i => Assert.Equal("Close", State("Window" + i)));
        Assert.False(Find("Tutorial").activeSelf);
        Assert.True(PlayerPrefs.HasKey("IsTutorialCollection"));

        Play("click CollectionManager.CloseCollection", "wait 0.5");
        Assert.False(Find("Collection").activeSelf);
    }

    [Fact]
    public void SavedProgressIsMarkedAgainAtTheNextStartAndKeyDDeletesIt()
    {
        Host.Start();
        Play("wait 4.6", "click Stage1.Tap");

        FirstValues();
        Host.Start();
        Play("wait 4.6");
        Assert.Equal(0, GlobalData.IsTutorialStage1);
        Assert.False(Find("Tutorial").activeSelf);

        Play("key D");
        Assert.False(PlayerPrefs.HasKey("IsTutorialStage1"));
    }
}
