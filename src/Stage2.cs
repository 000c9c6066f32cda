/*
 * Runs a box-opening round in three phases. ButtonSpawnBox hides the start button, shows the box
 * and enables swipe mode. A press-drag-release longer than 1.5 world units ends swipe mode and
 * grows CutImage's fill to full, which enables tap mode. Three taps play Tap, and the fourth plays
 * OpenBox and shows OpenedBox half a second later. Tutorial steps appear between phases while the
 * flag is 1, and the first counted tap clears and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Stage2 : MonoBehaviour
{
    public GameObject ButtonStart;
    public GameObject Box;
    public GameObject Trail;
    public GameObject OpenedBox;

    public Image CutImage;

    public GameObject Tutorial;

    public Image[] GirlImage;
    public Sprite[] AllGirlSprite;

    public AudioSource CutSound;

    private Camera mainCam;
    private bool isOpenBoxMode;
    private bool fillAmountFilled;
    private bool isTapMode;
    private int ScoreTap;

    /// <summary>
    /// A TouchPos1 equal to Vector2.zero means no press is tracked, and it is reset after each
    /// release.
    /// </summary>
    private Vector2 TouchPos1 = Vector2.zero;
    private Vector2 TouchPos2 = Vector2.zero;


    // Use this for initialization
    void Start()
    {
        mainCam = Camera.main;

        if (GlobalData.IsTutorialStage2 == 1)
        {

            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 2");
        }

        // One random sprite goes to every girl image, so they all show the same one.
        int rand = UnityEngine.Random.Range(0, AllGirlSprite.Length);
        for (int i = 0; i < GirlImage.Length; i++)
        {
            GirlImage[i].sprite = AllGirlSprite[rand];
        }
    }

    // Update is called once per frame
    void Update()
    {
        OpenBoxManager();
    }

    void OpenBoxManager()
    {
        if (isOpenBoxMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                TouchPos1 = mainCam.ScreenToWorldPoint(Input.mousePosition);
                Trail.SetActive(true);
                // The fill origin is 1 when the press is above the image's position and 0
                // otherwise.
                CutImage.fillOrigin = (mainCam.ScreenToWorldPoint(Input.mousePosition).y > CutImage.transform.position.y) ? 1 : 0;
            }

            if (Input.GetMouseButton(0))
            {
                if (Trail.activeInHierarchy)
                {
                    // The trail follows only the pointer's height, with x held at 0.
                    Trail.transform.position = new Vector3(0, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (TouchPos1 != Vector2.zero)
                {
                    TouchPos2 = mainCam.ScreenToWorldPoint(Input.mousePosition);

                    // The cut sound plays on every tracked release, even for drags too short to
                    // open the box.
                    if (Vector2.Distance(TouchPos1, TouchPos2) > 1.5f)
                    {
                        StartCoroutine(OpenBoxCorontine());
                    }

                    TouchPos1 = Vector2.zero;
                    CutSound.Play();
                }
            }
        }
        else
        {
            // The fill rises 5 per second, so a full range takes 0.2 s. Image clamps fillAmount to
            // 1, so the exact equality below is reached and tap mode turns on.
            if (fillAmountFilled)
            {
                if (CutImage.fillAmount < 1f)
                {
                    CutImage.fillAmount += Time.deltaTime * 5;
                }

                if (!isTapMode)
                {
                    if (CutImage.fillAmount == 1f)
                    {
                        isTapMode = true;
                    }
                }

            }
        }
        
    }

    public void ButtonSpawnBox()
    {
        StartCoroutine(ButtonSpawnBoxCorontine());
    }

    public void TapBox()
    {
        if (isTapMode)
        {
            // Taps with ScoreTap at 0, 1 and 2 play Tap. The fourth tap finds 3, opens the box and
            // leaves tap mode, so further taps do nothing.
            if (ScoreTap != 3)
            {

                if (Tutorial.activeInHierarchy)
                {
                    GlobalData.IsTutorialStage2 = 0;
                    PlayerPrefs.SetInt("IsTutorialStage2", GlobalData.IsTutorialStage2);
                    Tutorial.SetActive(false);
                    print("save");
                }

                Box.GetComponent<Animator>().Play("Tap");
                ScoreTap++;
            }
            else if (ScoreTap == 3)
            {
                isTapMode = false;
                Box.GetComponent<Animator>().Play("OpenBox");

                StartCoroutine(BoxOpenedCorontine());
            }
        }
    }

    IEnumerator BoxOpenedCorontine()
    {
        yield return new WaitForSeconds(0.5f);
        OpenedBox.SetActive(true);
    }

    IEnumerator ButtonSpawnBoxCorontine()
    {
        if (Tutorial.activeInHierarchy)
        {
            Tutorial.SetActive(false);
        }

        ButtonStart.GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(0.6f);
        ButtonStart.SetActive(false);
        Box.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // The tutorial returns with its next animation only while the flag is still 1.
        if (GlobalData.IsTutorialStage2 == 1)
        {
            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 3");
        }

        isOpenBoxMode = true;
    }

    IEnumerator OpenBoxCorontine()
    {
        // Swipe mode ends before the wait, so a second long swipe cannot start this coroutine
        // again.
        isOpenBoxMode = false;
        yield return new WaitForSeconds(0.15f);
        Trail.SetActive(false);
        fillAmountFilled = true;

        if (GlobalData.IsTutorialStage2 == 1)
        {
            Tutorial.GetComponent<Animator>().Play("anim 4");
        }
    }
}
