/*
 * Runs a drag-and-drop matching round. A part chosen through SelectedPart follows the mouse while
 * the button is held. On release it either settles into the nearest PartsObj slot with the same
 * sprite or snaps back to where it was picked up. A matched part is hidden, its slot's Image fades
 * toward white and a sound plays. After each release, once every transform in Parts is inactive,
 * the round closes and reports completion to Stage3.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class GirlsGame : MonoBehaviour
{
    public GameObject[] PartsObj;
    public Transform[] Parts;
    public GameObject Tutorial;
    private GameObject targetPart;
    private Camera mainCam;
    /// <summary>
    /// Pick-up position the part returns to when a drop misses; it is stored as a Vector2, so
    /// snapping back sets z to 0.
    /// </summary>
    private Vector2 savePos;
    private Vector3 mousePos;
    private Stage3 stageManager;

    private AudioSource SoundMouseUp;

    /// <summary>
    /// Slot image being faded to white. Each frame moves its colour deltaTime*5 of the remaining
    /// way, about 8% per frame at 60 fps, and the fade ends once the colour equals white.
    /// </summary>
    private Image ChangeSprite;

    void Start()
    {
        mainCam = Camera.main;
        stageManager = FindObjectOfType<Stage3>();

        SoundMouseUp = transform.parent.GetComponent<AudioSource>();

        if (GlobalData.IsTutorialGirlGame == 1)
        {
            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 9");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ChangeSprite != null)
        {
            ChangeSprite.color = Color.Lerp(ChangeSprite.color, Color.white, Time.deltaTime * 5);

            if (ChangeSprite.color == Color.white)
            {
                ChangeSprite = null;
            }
        }

        if (Input.GetMouseButton(0))
        {
            // z is forced to 0 instead of taking the depth that ScreenToWorldPoint derives from
            // the camera.
            mousePos = new Vector3(mainCam.ScreenToWorldPoint(Input.mousePosition).x, mainCam.ScreenToWorldPoint(Input.mousePosition).y, 0);

            if (targetPart != null)
            {
                targetPart.transform.position = mousePos;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (targetPart != null)
            {
                float[] dist = new float[PartsObj.Length];

                for (int i = 0; i < dist.Length; i++)
                {
                    dist[i] = Vector2.Distance(targetPart.transform.position, PartsObj[i].transform.position);
                }

                int minDist = 0;
                // A drop counts only within 1 world unit of some slot. Ties go to the last slot at
                // that distance, so distances {0.4, 2, 0.4} pick index 2.
                if (dist.Min() < 1)
                {
                    for (int i = 0; i < dist.Length; i++)
                    {
                        if (dist[i] == dist.Min())
                        {
                            minDist = i;
                        }
                    }

                    // The sprite references are compared, so a part fits only a slot showing the
                    // very same sprite asset.
                    if (targetPart.GetComponent<Image>().sprite == PartsObj[minDist].GetComponent<Image>().sprite)
                    {
                        ChangeSprite = PartsObj[minDist].GetComponent<Image>();

                        targetPart.SetActive(false);
                        targetPart = null;
                        SoundMouseUp.Play();

                        if (Tutorial.activeInHierarchy)
                        {
                            Tutorial.SetActive(false);
                            GlobalData.IsTutorialGirlGame = 0;
                            PlayerPrefs.SetInt("IsTutorialGirlGame", GlobalData.IsTutorialGirlGame);
                        }
                    }
                    else
                    {
                        targetPart.transform.position = savePos;
                        targetPart = null;
                    }
                }
                else
                {
                    targetPart.transform.position = savePos;
                    targetPart = null;
                }
            }

            // The loop stops at the first part that is still active, and completion starts only
            // when the last index is reached with every part inactive. An empty Parts array never
            // completes.
            for (int i = 0; i < Parts.Length; i++)
            {
                if (Parts[i].gameObject.activeInHierarchy)
                {
                    break;
                }
                else if (i == Parts.Length-1)
                {
                    StartCoroutine(LevelCompliteCorountine());
                    print("Level complite");
                    break;
                }
            }
        }
    }

    IEnumerator LevelCompliteCorountine()
    {
        GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(0.5f);

        stageManager.LevelComplite(0);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Makes the part the one Update moves and keeps its current position for a failed drop.
    /// </summary>
    public void SelectedPart(GameObject part)
    {
        targetPart = part;
        savePos = part.transform.position;
    }
}
