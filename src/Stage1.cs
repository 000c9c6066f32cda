/*
 * Drives a tapping round. Each Tap raises the engine pitch, the animation speed and a target
 * progress. Between taps, pitch and speed decay while the shown progress eases toward the target.
 * A tap landing after the bar is full starts the completion coroutine, which locks taps and runs
 * ground and car at 1.5 until the building is within one unit. It then brakes to zero and calls
 * GameManager.NextLevel. One car from Cars is picked at random, and only its Animator is driven.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Stage1 : MonoBehaviour
{
    public Animator GroundAnim;
    public Animator EggAnimator;
    public GameObject BuildObj;
    public GameObject[] Cars;

    public Image IndicatorProgress;

    public ParticleSystem StarParticle;
    public Transform Ground2;

    public GameObject Tutorial;
    public GameObject Collection;
    public Animator BlackPanel;

    public AudioSource MotorSound;

    private GameManager gameManager;
    private Animator CarAnim;
    private float animSpeed;
    private float newAnimSpeed;

    private float progress;
    private float newProgress;

    /// <summary>
    /// The building's x minus the car's x. It is refreshed only while BuildObj is active, so it
    /// stays 0 until then.
    /// </summary>
    private float distanceCarAndBuild;

    private bool isClicked = true;
    private bool isDownAnimation;

    // Use this for initialization
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();

        int rand = Random.Range(0, Cars.Length);
        Cars[rand].SetActive(true);
        CarAnim = Cars[rand].GetComponent<Animator>();

        if (GlobalData.IsTutorialStage1 == 1)
        {

            Tutorial.SetActive(true);
            Tutorial.GetComponent<Animator>().Play("anim 1");
        }
    }

    // Update is called once per frame
    void Update()
    {
        SpeedAnimManager();

        ProgressIndicatorManager();

        if (BuildObj.activeInHierarchy)
        {
            distanceCarAndBuild = BuildObj.transform.position.x - CarAnim.transform.position.x;
        }
    }

    void SpeedAnimManager()
    {
        if (MotorSound.pitch > 1f)
        {
            MotorSound.pitch -= Time.deltaTime * .5f;
        }
        else
        {
            MotorSound.pitch = 1f;
        }

        // Speed drains 0.5 per second, and a value that dipped below zero is clamped on the next
        // frame.
        if (animSpeed > 0)
        {
            animSpeed -= Time.deltaTime * .5f;
        }
        else if (animSpeed < 0)
        {
            animSpeed = 0;
        }

        if (GroundAnim.gameObject.activeInHierarchy)
        {
            GroundAnim.speed = animSpeed;
        }

        if (CarAnim.gameObject.activeInHierarchy)
        {
            CarAnim.speed = animSpeed;
        }

        // Before completion newAnimSpeed is 0 and isDownAnimation is false, so only taps and decay
        // set the speed. Afterwards this lerps toward 1.5 and then toward 0.
        if (newAnimSpeed >= 1 || (isDownAnimation && newAnimSpeed == 0))
        {
            animSpeed = Mathf.Lerp(animSpeed, newAnimSpeed, Time.deltaTime * 8);
        }
    }

    void ProgressIndicatorManager()
    {
        progress = Mathf.Lerp(progress, newProgress, Time.deltaTime * 8);
        IndicatorProgress.fillAmount = progress;
    }

    public void Tap()
    {
        if (isClicked)
        {
            EggAnimator.Play("Tap");
            StarParticle.Play();

            if (MotorSound.pitch < 2)
            {
                MotorSound.pitch += .2f;
            }

            if (animSpeed < 1)
            {
                animSpeed += .2f;
            }

            // Each tap adds 0.015 while below 1, so 66 taps give about 0.99 and the 67th about
            // 1.005, letting the eased bar pass 1.
            if (newProgress < 1)
            {
                newProgress += 0.015f;
            }

            // This checks the eased value, so completion needs one more tap once the bar has
            // caught up. The coroutine clears isClicked, which blocks later taps.
            if (progress >= 1)
            {
                StartCoroutine(LevelComplite());
            }

            if (Tutorial.activeInHierarchy)
            {
                Tutorial.SetActive(false);
                GlobalData.IsTutorialStage1 = 0;
                PlayerPrefs.SetInt("IsTutorialStage1", GlobalData.IsTutorialStage1);
            }
        }
    }

    IEnumerator LevelComplite()
    {
        isClicked = false;
        newAnimSpeed = 1.5f;
        BuildObj.SetActive(true);
        // Parenting to Ground2 makes the building follow that transform's motion.
        BuildObj.transform.SetParent(Ground2);

        // The wait lets Update compute a real distance before WaitWhile reads it, since the field
        // is 0 until the building is active.
        yield return new WaitForSeconds(0.5f);

        yield return new WaitWhile(() => 1f < distanceCarAndBuild);

        isDownAnimation = true;
        newAnimSpeed = 0;

        yield return new WaitForSeconds(0.5f);

        gameManager.NextLevel();
    }

    public void OpenCollection()
    {
        StartCoroutine(OpenCollectionCorountine());
    }

    IEnumerator OpenCollectionCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(.5f);

        Collection.SetActive(true);
        BlackPanel.Play("Open");
    }
}
