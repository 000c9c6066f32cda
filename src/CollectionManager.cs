/*
 * Drives a collection screen: prize images are tinted from the ownership flags in GlobalData, and
 * a row of windows under content is swiped between. On each mouse release the window nearest the
 * world origin becomes the target and plays Spawn, and content is eased each frame to a fixed x
 * for that window; on arrival every other window plays Close. A press cancels the easing. While
 * the collection tutorial flag is 1, a release hides the tutorial and saves the flag.
 * CloseCollection fades through BlackPanel and hides the screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CollectionManager : MonoBehaviour {

    /// <summary>
    /// Indexed in step with GlobalData.PriceGirl, PriceDog and PriseOther, so each array needs at
    /// least as many images as its flag array has entries.
    /// </summary>
    public Image[] Girls;
    public Image[] Dogs;
    public Image[] OtherPrize;
    [Space(10)]
    public GameObject[] AllWindow;

    public Transform content;

    [Space(10)]
    public Animator BlackPanel;
    public GameObject EggBox;
    public GameObject Tutorial;

    /// <summary>
    /// Index of the window content is sliding toward, or -1 when no slide runs; set on release,
    /// cleared on press or arrival.
    /// </summary>
    int targetWindow = -1;

    void Start () {
        Init();

        // Every window except index 0 is played into Close, so only the first shows open at start.
        for (int i = 0; i < AllWindow.Length; i++)
        {
            if (i != 0)
            {
                AllWindow[i].GetComponent<Animator>().Play("Close");
            }
        }
    }
	
	void Update () {
    	if(Input.GetMouseButtonUp(0))
        {
            // Distance uses only each window's world x and y against the origin; the nearest
            // becomes the target.
            float[] dictances = new float[AllWindow.Length];

            for (int i = 0; i < dictances.Length; i++)
            {
                dictances[i] = Vector2.Distance(new Vector2(AllWindow[i].transform.position.x, AllWindow[i].transform.position.y), Vector2.zero);
            }

            for (int i = 0; i < dictances.Length; i++)
            {
                // On a tie every tied window plays Spawn, and the last tied index stays in
                // targetWindow, since the loop does not stop at the first match.
                if (dictances.Min() == dictances[i])
                {
                    targetWindow = i;

                    AllWindow[i].GetComponent<Animator>().Play("Spawn");
                }
            }
        }else
        if (Input.GetMouseButtonDown(0))
        {
            // A new press clears the target, which halts the easing below until the next release.
            targetWindow = -1;
        }

        if(targetWindow != -1)
        {
            // Each case uses its own target x: Lerp by Time.deltaTime * 5 moves content that
            // fraction of the remaining gap per frame, about 8 percent at 60 frames per second, so
            // it slows as it nears. Within 0.1 units the other windows close and the target
            // clears. An index above 4 matches no case and is cleared only by a press.
            switch (targetWindow)
            {
                case 0:
                    content.localPosition = Vector2.Lerp(content.localPosition, new Vector2(-400, content.localPosition.y), Time.deltaTime * 5);

                    if (Vector2.Distance(content.localPosition, new Vector2(-400, content.localPosition.y)) < 0.1f)
                    {                       
                        for (int o = 0; o < AllWindow.Length; o++)
                        {
                            if (o != targetWindow)
                            {
                                AllWindow[o].GetComponent<Animator>().Play("Close");
                            }
                        }

                        targetWindow = -1;
                    }
                    break;

                case 1:
                    content.localPosition = Vector2.Lerp(content.localPosition, new Vector2(-1200.177f, content.localPosition.y), Time.deltaTime * 5);

                    if (Vector2.Distance(content.localPosition, new Vector2(-1200.177f, content.localPosition.y)) < 0.1f)
                    {
                        for (int o = 0; o < AllWindow.Length; o++)
                        {
                            if (o != targetWindow)
                            {
                                AllWindow[o].GetComponent<Animator>().Play("Close");
                            }
                        }

                        targetWindow = -1;
                    }
                    break;

                case 2:
                    content.localPosition = Vector2.Lerp(content.localPosition, new Vector2(-2000.484f, content.localPosition.y), Time.deltaTime * 5);

                    if (Vector2.Distance(content.localPosition, new Vector2(-2000.484f, content.localPosition.y)) < 0.1f)
                    {
                        for (int o = 0; o < AllWindow.Length; o++)
                        {
                            if (o != targetWindow)
                            {
                                AllWindow[o].GetComponent<Animator>().Play("Close");
                            }
                        }

                        targetWindow = -1;
                    }
                    break;

                case 3:
                    content.localPosition = Vector2.Lerp(content.localPosition, new Vector2(-2800.711f, content.localPosition.y), Time.deltaTime * 5);

                    if (Vector2.Distance(content.localPosition, new Vector2(-2800.711f, content.localPosition.y)) < 0.1f)
                    {
                        for (int o = 0; o < AllWindow.Length; o++)
                        {
                            if (o != targetWindow)
                            {
                                AllWindow[o].GetComponent<Animator>().Play("Close");
                            }
                        }

                        targetWindow = -1;
                    }
                    break;

                case 4:
                    content.localPosition = Vector2.Lerp(content.localPosition, new Vector2(-3600.88f, content.localPosition.y), Time.deltaTime * 5);

                    if (Vector2.Distance(content.localPosition, new Vector2(-3600.88f, content.localPosition.y)) < 0.1f)
                    {
                        for (int o = 0; o < AllWindow.Length; o++)
                        {
                            if (o != targetWindow)
                            {
                                AllWindow[o].GetComponent<Animator>().Play("Close");
                            }
                        }

                        targetWindow = -1;
                    }
                    break;
            }
        }

        // A separate release check, so the same release that picks a window also dismisses the
        // tutorial.
        if (GlobalData.IsTutorialCollection == 1) {
            if (Input.GetMouseButtonUp(0))
            {
                Tutorial.SetActive(false);
                GlobalData.IsTutorialCollection = 0;
                PlayerPrefs.SetInt("IsTutorialCollection", GlobalData.IsTutorialCollection);
            }          
        }
	}  

    /// <summary>
    /// A flag of 1 shows the image in white; any other value shows it in black.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < GlobalData.PriceGirl.Length; i++)
        {
            if (GlobalData.PriceGirl[i] == 1)
                Girls[i].color = Color.white;
            else
                Girls[i].color = Color.black;
        }

        for (int i = 0; i < GlobalData.PriceDog.Length; i++)
        {
            if (GlobalData.PriceDog[i] == 1)
                Dogs[i].color = Color.white;
            else
                Dogs[i].color = Color.black;
        }

        for (int i = 0; i < GlobalData.PriseOther.Length; i++)
        {
            if (GlobalData.PriseOther[i] == 1)
                OtherPrize[i].color = Color.white;
            else
                OtherPrize[i].color = Color.black;
        }
    }

    public void CloseCollection()
    {
        StartCoroutine(CloseColletionCorontine());
    }

    /// <summary>
    /// The 0.35 s wait lets BlackPanel's Close run before the collection is hidden; EggBox replays
    /// Open only if its parent is active in the hierarchy.
    /// </summary>
    IEnumerator CloseColletionCorontine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.35f);
        gameObject.SetActive(false);
        if(EggBox.transform.parent.gameObject.activeInHierarchy)
            EggBox.GetComponent<Animator>().Play("Open");
        BlackPanel.Play("Open");
    }
}
