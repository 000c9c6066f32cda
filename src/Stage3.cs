/*
 * Runs an egg-opening round: the player picks an egg, taps the opened egg eight times to strip its
 * wrapper and crack its walls, and then gets a girl, dog or other prize that is stored in
 * GlobalData and saved to PlayerPrefs. SelectedEggs starts an egg, TapEgg drives its stages,
 * EggBoxCloseCorountine draws the prize, and OkeyButton or the Exit button finishes it, with
 * AllRestore unlocking the next pick. Gold eggs give better odds of a girl or dog prize and block
 * tapping until RewardedVideoADS runs or the player exits. After six finished eggs the scene
 * reloads, which starts the component afresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Stage3 : MonoBehaviour
{

    /// <summary>
    /// SelectedEggs hides entry numberEgg - 1, so egg numbers passed in start at 1.
    /// </summary>
    public GameObject[] Eggs;
    public GameObject OpenedEgg;
    public GameObject MiniBox;
    public GameObject CollectionButton;
    public Animator OpenEggBG;
    public Image Wrapper;
    public Image FrontWallEgg, BackWallEgg;
    public Sprite[] WrapperSprite;
    public Sprite[] GoldWrapperSprite;
    public Sprite[] FrontWallEggSprite, BackWallEggSprite;
    public Image LightGoldEgg;
    public AudioSource SparksSound, SelSound;

    public GameObject ButtonsDLC;

    /// <summary>
    /// Taps made on the current egg, from 0 to 8; TapEgg ignores taps at 8, and AllRestore puts it
    /// back to 0.
    /// </summary>
    int ScoreTap;

    /// <summary>
    /// isActiveTap lets TapEgg run, isGoldEgg picks the gold sprite set and the prize odds, and
    /// isAlphaLight makes Update fade LightGoldEgg.
    /// </summary>
    bool isActiveTap, isGoldEgg, isAlphaLight;

    [Space(20)]
    public Animator EggBoxAnim;
    public GameObject CompliteObj;
    public Image CompliteObjImagePrise;
    public GameObject[] GirlsGame, DocsGame;
    public Sprite[] OtherPrize;

    [Space(20)]
    public Sprite[] GirlsSprite;
    public Sprite[] DogSprite;

    public GameObject CollectionObj;
    public Animator BlackPanel;
    public CollectionManager colManager;
    public GameObject Tutorial;


    /// <summary>
    /// Eggs finished this round through OkButtonCorountine or ExitButton; at 6 the scene reloads.
    /// </summary>
    int ScoreOpenEgg;

    /// <summary>
    /// True while a new egg may be picked; SelectedEggsCorountine clears it and AllRestore sets it
    /// again, so only one egg is open at a time.
    /// </summary>
    bool isClickedEggs = true;

    /// <summary>
    /// Index of the girl or dog prize just won, or -1 when LevelComplite has no prize sprite to
    /// show.
    /// </summary>
    int numberComplitePrize = -1;

    void Start()
    {
        // A value of 1 means the stage tutorial is still running; TapEgg sets it to 0 and saves it
        // once the first egg is fully opened.
        if(GlobalData.IsTutorialStage3 == 1)
        {
            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 5");
        }
    }

    void Update()
    {

        // Fades the gold light a step each frame after the wrapper comes off; with t = deltaTime *
        // 5, a 0.02 s frame moves alpha from 1 to 0.9, then to 0.81, and so on.
        if (isAlphaLight)
        {
            LightGoldEgg.color = Color.Lerp(LightGoldEgg.color, new Color(LightGoldEgg.color.r, LightGoldEgg.color.g, LightGoldEgg.color.b, 0), Time.deltaTime * 5);

            // Once alpha reaches zero, alpha goes back to 1 while the image is disabled, so the
            // next gold egg shows its light at full strength.
            if (LightGoldEgg.color == new Color(LightGoldEgg.color.r, LightGoldEgg.color.g, LightGoldEgg.color.b, 0))
            {
                isAlphaLight = false;
                LightGoldEgg.color = new Color(LightGoldEgg.color.r, LightGoldEgg.color.g, LightGoldEgg.color.b, 1);
                LightGoldEgg.enabled = false;
            }

        }

    }

    /// <summary>
    /// Returns the opened egg to its unopened look and unlocks egg selection; the wrapper sprite is
    /// left alone because SelectedEggsCorountine sets it for each new egg.
    /// </summary>
    void AllRestore()
    {
        OpenedEgg.SetActive(false);
        Wrapper.enabled = true;
        FrontWallEgg.enabled = true;
        BackWallEgg.enabled = true;

        FrontWallEgg.sprite = FrontWallEggSprite[0];
        BackWallEgg.sprite = BackWallEggSprite[0];

        MiniBox.SetActive(false);

        isClickedEggs = true;

        ScoreTap = 0;
    }

    public void SelectedEggs(int numberEgg)
    {
        StartCoroutine(SelectedEggsCorountine(numberEgg));
    }

    /// <summary>
    /// Only "Exit" and "Video" act; any other string falls through the switch.
    /// </summary>
    public void Buttons(string _type)
    {
        switch (_type)
        {
            case ("Exit"):
                StartCoroutine(ExitButton());
                break;
            case ("Video"):
                // FindObjectOfType returns null when no Admob_Runner is in the scene, so one must
                // be present for this call.
                FindObjectOfType<Admob_Runner>().ShowRewardedVideo();
                break;
        }
    }

    /// <summary>
    /// Unlocks tapping on a gold egg and closes its video and exit buttons.
    /// </summary>
    public void RewardedVideoADS()
    {
        ButtonsDLC.GetComponent<Animator>().Play("Close");
        isActiveTap = true;
    }



    /// <summary>
    /// Leaves a gold egg without a prize: it closes the panels, counts the egg as finished and
    /// restores the egg once the 0.4 s animation has run.
    /// </summary>
    IEnumerator ExitButton()
    {
        OpenEggBG.Play("Close");
        OpenedEgg.GetComponent<Animator>().Play("Special Spawn");
        ButtonsDLC.GetComponent<Animator>().Play("Close");
        ScoreOpenEgg++;

        yield return new WaitForSeconds(0.4f);

        AllRestore();

        // The sixth egg ends the round here as it does in OkButtonCorountine.
        if (ScoreOpenEgg == 6)
        {
            GlobalData.IsFirstGame = false;

            BlackPanel.Play("Close");

            yield return new WaitForSeconds(0.35f);

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Acts only while isClickedEggs is set, so picks made while another egg is open are ignored.
    /// </summary>
    IEnumerator SelectedEggsCorountine(int numberEgg)
    {
        if (isClickedEggs)
        {
            if (Tutorial.activeInHierarchy)
            {
                Tutorial.SetActive(false);
            }
            if (GlobalData.IsTutorialStage3 != 1)
            {
                // Random.Range with ints excludes the maximum, so 0 to 19 is drawn and 0 to 5
                // wins, a 6 in 20 (30%) chance of a gold egg outside the tutorial.
                if (Random.Range(0, 20) <= 5)
                {
                    isGoldEgg = true;
                    Wrapper.sprite = GoldWrapperSprite[0];
                    LightGoldEgg.enabled = true;
                    ButtonsDLC.SetActive(true);
                    // A gold egg can't be tapped until RewardedVideoADS enables it; ButtonsDLC
                    // offers that path or Exit.
                    isActiveTap = false;
                }
                else
                {

                    isGoldEgg = false;
                    Wrapper.sprite = WrapperSprite[0];
                    LightGoldEgg.enabled = false;
                    ButtonsDLC.SetActive(false);
                    isActiveTap = true;
                }
            }
            else
            {
                // The tutorial always gets a plain egg.
                isGoldEgg = false;
                Wrapper.sprite = WrapperSprite[0];
                LightGoldEgg.enabled = false;
                ButtonsDLC.SetActive(false);
                isActiveTap = true;
            }

            SelSound.Play();

            OpenEggBG.Play("Open");
            CollectionButton.SetActive(false);

            MiniBox.SetActive(true);
            OpenedEgg.SetActive(true);
            Eggs[numberEgg - 1].SetActive(false);

            // Animation state names carry the egg number, as "Spawn 3" for the third egg.
            OpenedEgg.GetComponent<Animator>().Play("Spawn " + numberEgg);

            isClickedEggs = false;

            yield return new WaitForSeconds(0.5f);
            if (GlobalData.IsTutorialStage3 == 1)
            {
                Tutorial.SetActive(true);
                Tutorial.GetComponent<Animator>().Play("anim 6");
            }
        }

    }

    /// <summary>
    /// Each tap moves the egg one stage on, chosen by ScoreTap: taps 0 to 2 swap in wrapper sprites
    /// 1 to 3, tap 3 removes the wrapper, taps 4 to 6 crack the walls, and tap 7 hides them and
    /// draws the prize. The sprite arrays therefore need at least four wrapper, four front-wall and
    /// three back-wall entries.
    /// </summary>
    public void TapEgg()
    {
        // After the eighth tap the egg stays locked until AllRestore resets ScoreTap.
        if (ScoreTap == 8 || !isActiveTap)
            return;

        OpenedEgg.GetComponent<Animator>().Play("Tap");

        switch (ScoreTap)
        {
            case 0:
                if (isGoldEgg)
                {
                    Wrapper.sprite = GoldWrapperSprite[1];
                }
                else
                {
                    Wrapper.sprite = WrapperSprite[1];
                }
                break;
            case 1:
                if (isGoldEgg)
                {
                    Wrapper.sprite = GoldWrapperSprite[2];
                }
                else
                {
                    Wrapper.sprite = WrapperSprite[2];
                }
                break;
            case 2:
                if (isGoldEgg)
                {
                    Wrapper.sprite = GoldWrapperSprite[3];
                }
                else
                {
                    Wrapper.sprite = WrapperSprite[3];
                }
                break;
            case 3:
                Wrapper.enabled = false;
                if (isGoldEgg)
                {
                    // Gold eggs start the light fade in Update here.
                    isAlphaLight = true;
                }
                break;
            case 4:
                FrontWallEgg.sprite = FrontWallEggSprite[1];
                BackWallEgg.sprite = BackWallEggSprite[0];
                break;
            case 5:
                FrontWallEgg.sprite = FrontWallEggSprite[2];
                BackWallEgg.sprite = BackWallEggSprite[1];
                break;
            case 6:
                FrontWallEgg.sprite = FrontWallEggSprite[3];
                BackWallEgg.sprite = BackWallEggSprite[2];
                break;
            case 7:
                FrontWallEgg.enabled = false;
                BackWallEgg.enabled = false;
                if (Tutorial.activeInHierarchy)
                {
                    Tutorial.SetActive(false);
                    // The tutorial's end is saved to PlayerPrefs, so it isn't shown again after a
                    // restart.
                    GlobalData.IsTutorialStage3 = 0;
                    PlayerPrefs.SetInt("IsTutorialStage3", GlobalData.IsTutorialStage3);
                }
                StartCoroutine(EggBoxCloseCorountine());
                break;
        }

        ScoreTap++;
    }

    /// <summary>
    /// Draws the prize after the box animation: gold eggs draw 0 to 2 and plain eggs 0 to 10, and
    /// only 0 (girl) or 1 (dog) gives a collectible, so the odds are 2 in 3 for gold and 2 in 11
    /// for plain. Any other number, or a full collection, gives an other prize.
    /// </summary>
    IEnumerator EggBoxCloseCorountine()
    {
        MiniBox.GetComponent<Animator>().Play("Open");
        SparksSound.Play();

        yield return new WaitForSeconds(0.5f);

        AllRestore();

        // AllRestore has already run but leaves isGoldEgg alone, so the odds still follow the egg
        // just opened.
        int RandomNumber = isGoldEgg ? Random.Range(0, 3) : Random.Range(0, 11);



        if (RandomNumber < 2)
        {
            EggBoxAnim.Play("Close");
            OpenEggBG.Play("Close");

            yield return new WaitForSeconds(0.5f);

            switch (RandomNumber)
            {
                case 0:
                    if (CheckFullPrise("girls"))
                    {
                        CheckFullPrise("girls");
                        int randomPrize = Random.Range(0, GirlsGame.Length);
                        // Redraws until it hits an unowned girl; it ends only if an index below
                        // GirlsGame.Length still holds 0, which CheckFullPrise checks across all
                        // of PriceGirl.
                        while (GlobalData.PriceGirl[randomPrize] == 1)
                        {
                            randomPrize = Random.Range(0, GirlsGame.Length);
                        }
                        GirlsGame[randomPrize].SetActive(true);
                        GlobalData.PriceGirl[randomPrize] = 1;
                        // Saved per index, as key "PriceGirl 2" for index 2, so the prize survives
                        // a restart.
                        PlayerPrefs.SetInt("PriceGirl " + randomPrize, GlobalData.PriceGirl[randomPrize]);

                        // Kept for LevelComplite, which shows this prize's sprite and then resets
                        // the value.
                        numberComplitePrize = randomPrize;
                        print("PriceGirl " + randomPrize + " saved");
                    }
                    else
                    {
                        OpenOtherPrize();
                    }
                    break;
                case 1:
                    if (CheckFullPrise("dogs"))
                    {
                        int randomPrize = Random.Range(0, DocsGame.Length);
                        while (GlobalData.PriceDog[randomPrize] == 1)
                        {
                            randomPrize = Random.Range(0, DocsGame.Length);
                        }
                        DocsGame[randomPrize].SetActive(true);
                        GlobalData.PriceDog[randomPrize] = 1;
                        PlayerPrefs.SetInt("PriceDog " + randomPrize, GlobalData.PriceDog[randomPrize]);

                        numberComplitePrize = randomPrize;
                        print("PriceDog " + randomPrize + " saved");
                    }
                    else
                    {
                        OpenOtherPrize();
                    }
                    break;
            }





        }
        else
        {
            OpenOtherPrize();
        }


    }

    /// <summary>
    /// Returns true when at least one prize of the type is still unowned (value 0), despite the
    /// name: for [1, 0, 1] it returns true at index 1, for [1, 1] false at index 1, and an empty
    /// array or an unknown type gives false.
    /// </summary>
    bool CheckFullPrise(string type)
    {
        switch (type)
        {
            case "girls":
                for (int i = 0; i < GlobalData.PriceGirl.Length; i++)
                {
                    if (GlobalData.PriceGirl[i] == 0)
                    {
                        return true;
                    }
                    else if (i == GlobalData.PriceGirl.Length - 1)
                    {
                        return false;
                    }
                }
                break;
            case "dogs":
                for (int i = 0; i < GlobalData.PriceDog.Length; i++)
                {
                    if (GlobalData.PriceDog[i] == 0)
                    {
                        return true;
                    }
                    else if (i == GlobalData.PriceDog.Length - 1)
                    {
                        return false;
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Picks any other prize, owned or not, shows it on the completion panel and saves it;
    /// numberComplitePrize is left unchanged.
    /// </summary>
    void OpenOtherPrize()
    {
        int randomPrize = Random.Range(0, OtherPrize.Length);

        CompliteObj.SetActive(true);
        CompliteObjImagePrise.sprite = OtherPrize[randomPrize];
        GlobalData.PriseOther[randomPrize] = 1;
        PlayerPrefs.SetInt("PriseOther " + randomPrize, GlobalData.PriseOther[randomPrize]);
    }

    /// <summary>
    /// Shows the completion panel and, if a girl (type 0) or dog (type 1) prize is pending, that
    /// prize's sprite; resetting the index to -1 means each prize is shown once. With no pending
    /// prize only the panel opens.
    /// </summary>
    public void LevelComplite(int _type)
    {
        OpenEggBG.Play("Open");
        CompliteObj.SetActive(true);

        if (numberComplitePrize < 0)
            return;

        switch (_type)
        {
            case 0:
                CompliteObjImagePrise.sprite = GirlsSprite[numberComplitePrize];
                break;
            case 1:
                CompliteObjImagePrise.sprite = DogSprite[numberComplitePrize];
                break;
        }
        numberComplitePrize = -1;
    }

    public void OkeyButton()
    {
        StartCoroutine(OkButtonCorountine());
    }

    public void OpenCollection()
    {
        StartCoroutine(OpenCollectionCorountine());
    }

    /// <summary>
    /// Closes the prize panel, refreshes the collection and, after 2 s, counts the egg; the sixth
    /// egg ends the round with a fade and a scene reload, and earlier ones reopen the egg box.
    /// </summary>
    IEnumerator OkButtonCorountine()
    {
        CompliteObj.GetComponent<Animator>().Play("Close");

        colManager.Init();

        yield return new WaitForSeconds(2f);

        CollectionButton.SetActive(true);

        if (GlobalData.IsTutorialCollection == 1)
        {
            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 7");
        }

        ScoreOpenEgg++;

        if (ScoreOpenEgg == 6)
        {
            if (GlobalData.IsFirstGame == true)
                GlobalData.IsFirstGame = false;

            BlackPanel.Play("Close");

            yield return new WaitForSeconds(0.35f);

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            OpenEggBG.Play("Close");
            EggBoxAnim.Play("Open");
        }

        yield return new WaitForSeconds(0.2f);

        // CompliteObj is deactivated 2.2 s after its close animation starts.
        CompliteObj.SetActive(false);
    }

    /// <summary>
    /// Hides the egg box, then fades the black panel closed and open around activating
    /// CollectionObj, so the switch happens while the screen is covered.
    /// </summary>
    IEnumerator OpenCollectionCorountine()
    {
        EggBoxAnim.Play("Close");
        if (Tutorial.activeInHierarchy)
        {
            Tutorial.SetActive(false);
        }
        yield return new WaitForSeconds(0.75f);

        BlackPanel.Play("Close");

        yield return new WaitForSeconds(0.35f);

        BlackPanel.Play("Open");

        CollectionObj.SetActive(true);

        yield return new WaitForSeconds(0.35f);
        if (GlobalData.IsTutorialCollection == 1)
        {
            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 8");
        }
    }
}
