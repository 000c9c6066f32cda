/*
 * On the first game only, fills a loading bar at 0.25 per second and reads network reachability
 * every frame. With no network at half fill (2 seconds), the NoNetwork window appears. With a
 * network at full fill (4 seconds), a fade transition opens Stage1. Later runs go straight to
 * Stage1, and RestartButton reloads the active scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public GameObject LoadingWindow, Stage1;

    [Space(10)]
    public GameObject NoNetwork;

    public Image LoadBarImage;
    public Animator BlackPanel;

    private GameManager gameManager;

    private float progressLoad;
    /// <summary>
    /// Cleared once either outcome fires, which stops Update from filling the bar or starting the
    /// transition again.
    /// </summary>
    private bool isLoad = true;

    // Use this for initialization
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();

        if (!GlobalData.IsFirstGame)
        {
            LoadingWindow.SetActive(false);
            Stage1.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isLoad & GlobalData.IsFirstGame)
        {
            progressLoad += Time.deltaTime * 0.25f;
            LoadBarImage.fillAmount = progressLoad;
            InitializeNetwork();
        }
    }

    /// <summary>
    /// Reachability is read at the moment of each check, so the outcome depends on the state when
    /// the bar crosses 0.5 or 1. Both reachable cases behave the same.
    /// </summary>
    private void InitializeNetwork()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                if (progressLoad >= .5f)
                {
                    NoNetwork.SetActive(true);
                    isLoad = false;
                }
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                if (progressLoad >= 1)
                {
                    StartCoroutine(ContinueGameCorountine());
                    isLoad = false;
                }
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                if (progressLoad >= 1)
                {
                    StartCoroutine(ContinueGameCorountine());
                    isLoad = false;
                }
                break;

        }
    }

    IEnumerator ContinueGameCorountine()
    {
        BlackPanel.Play("Close");
        // The windows are swapped only after the close animation has run for half a second.
        yield return new WaitForSeconds(0.5f);

        BlackPanel.Play("Open");
        LoadingWindow.SetActive(false);
        Stage1.SetActive(true);
    }

    public void RestartButton()
    {
        StartCoroutine(RestartLoad());
    }

    IEnumerator RestartLoad()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(.4f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
