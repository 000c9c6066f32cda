/*
 * Runs a rotation puzzle whose pieces are the children of this object. Start scrambles each piece
 * to 90, 180 or 270 degrees, each click on a piece turns it by 90, and once every piece reads 0
 * the panel closes and Stage3 is told the level is complete. A click while the dog game tutorial
 * shows hides it and saves its flag as 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DogGame : MonoBehaviour {

    private Transform[] Parts;
    public GameObject Tutorial;

    private Stage3 stageManager;

    private AudioSource SoundClick;

    /// <summary>
    /// Cleared when the puzzle is solved, so clicks during the closing animation do nothing.
    /// </summary>
    private bool isActiveGame = true;
    
	void Start () {
        Init();
        StartRotate();
    }

    private void Init()
    {
        SoundClick = transform.parent.GetComponent<AudioSource>();
        stageManager = FindObjectOfType<Stage3>();
        Parts = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            Parts[i] = transform.GetChild(i);
        }

        if (GlobalData.IsTutorialDogGame == 1) {
            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 10");
        }
            
    }

    void StartRotate()
    {
        for (int i = 0; i < Parts.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so this picks 1 to 3 and no piece
            // starts at 0; the puzzle never begins solved.
            switch (Random.Range(1, 4))
            {
                case 1:
                    Parts[i].rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    break;
                case 2:
                    Parts[i].rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    break;
                case 3:
                    Parts[i].rotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    break;
            }
        }
    }

    public void RotatePart(Transform transformObj)
    {
        if (!isActiveGame)
            return;

        SoundClick.Play();

        if (Tutorial.activeInHierarchy)
        {
            Tutorial.SetActive(false);
            GlobalData.IsTutorialDogGame = 0;
            PlayerPrefs.SetInt("IsTutorialDogGame", GlobalData.IsTutorialDogGame);
        }

        // Each click turns the piece 90 degrees clockwise, for example 90 to 0. eulerAngles reads
        // back in 0 to 360, so 0 minus 90 becomes 270. It is rounded, as it may read back just
        // under a whole angle.
        int newZ = Mathf.RoundToInt(transformObj.eulerAngles.z);
        newZ -= 90;

        transformObj.rotation = Quaternion.Euler(new Vector3(0, 0, newZ));

        // Leaves at the first piece not at 0; reaching the last index means every piece is at 0.
        for (int i = 0; i < Parts.Length; i++)
        {
            if (Parts[i].eulerAngles.z != 0)
                return;

            if(i == Parts.Length - 1) {
                StartCoroutine(LevelCompliteCorountine());
                isActiveGame = false;
            }
        }
    }

    IEnumerator LevelCompliteCorountine()
    {
        GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(0.5f);
        // Completion is reported only after the 0.5 s Close animation, then the puzzle is hidden.
        stageManager.LevelComplite(1);
        gameObject.SetActive(false);
    }
}
