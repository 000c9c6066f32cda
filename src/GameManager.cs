/*
 * Loads saved prize and tutorial progress into GlobalData and moves play from one stage object to
 * the next behind a BlackPanel fade, showing ads along the way. NextLevel finds the active stage
 * in Stages and activates the one after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour {

    public GameObject[] Stages;
    public Animator BlackPanel;

    public GameObject WaitAds;

    Admob_Runner admob;

    /// <summary>
    /// Static, so shared by every GameManager and kept across scene loads; it starts false, so the
    /// first NextLevel only sets it and the second shows an interstitial, alternating after that.
    /// </summary>
    public static bool isShowADS;

    /// <summary>
    /// Loading in Awake fills GlobalData before the Start of objects loaded with this one.
    /// </summary>
    void Awake () {
        LoadData();
    }

    // Use this for initialization
    void Start()
    {
        admob = FindObjectOfType<Admob_Runner>();
    }

    // Update is called once per frame
    void Update () {
		// Erases every saved key; GlobalData keeps its current values until loaded again.
		if(Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
            print("Delete all data complite");
        }
	}

    void LoadData()
    {
        // Only a key's presence is checked, not its value, so any saved value marks the prize
        // owned or the tutorial seen; flags are never reset here.
        for (int i = 0; i < GlobalData.PriceGirl.Length; i++)
        {
            if (PlayerPrefs.HasKey("PriceGirl " + i))
            {
                GlobalData.PriceGirl[i] = 1;
            }
        }
        for (int i = 0; i < GlobalData.PriceDog.Length; i++)
        {
            if (PlayerPrefs.HasKey("PriceDog " + i))
            {
                GlobalData.PriceDog[i] = 1;
            }
        }
        for (int i = 0; i < GlobalData.PriseOther.Length; i++)
        {
            if (PlayerPrefs.HasKey("PriseOther " + i))
            {
                GlobalData.PriseOther[i] = 1;
            }
        }

        if (PlayerPrefs.HasKey("IsTutorialStage1"))
        {
            GlobalData.IsTutorialStage1 = 0;
        }
        if (PlayerPrefs.HasKey("IsTutorialStage2"))
        {
            GlobalData.IsTutorialStage2 = 0;
        }
        if (PlayerPrefs.HasKey("IsTutorialStage3"))
        {
            GlobalData.IsTutorialStage3 = 0;
        }
        if (PlayerPrefs.HasKey("IsTutorialCollection"))
        {
            GlobalData.IsTutorialCollection = 0;
        }
        if (PlayerPrefs.HasKey("IsTutorialGirlGame"))
        {
            GlobalData.IsTutorialGirlGame = 0;
        }
        if (PlayerPrefs.HasKey("IsTutorialDogGame"))
        {
            GlobalData.IsTutorialDogGame = 0;
        }
    }

    public void NextLevel()
    {
        StartCoroutine(NextLevelCorontine());
        print("--------Next level----------");
    }

    IEnumerator NextLevelCorontine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Stages.Length; i++)
        {
            if(Stages[i].activeInHierarchy)
            {
                // Leaving stage 1 shows the banner.
                if (i == 1)
                {
                    admob.BannerVisible("Show");
                }
                if (isShowADS)
                {
                    admob.ShowInterstitial();
                    isShowADS = false;
                }else
                {
                    isShowADS = true;
                }

                // The active stage must not be the last in Stages, or i + 1 is out of range.
                Stages[i + 1].SetActive(true);
                Stages[i].SetActive(false);
                BlackPanel.Play("Open");
                yield break;
            }
        }
    }
}
