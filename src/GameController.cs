/*
 * Runs one round of a spot-the-difference picture. It loads the picture prefab named in
 * PlayerPrefs and tracks found differences, wrong clicks and hints on rows of UI markers. It then
 * ends the round with a win or fail panel. SpawnX reports wrong clicks through WrongClick, and
 * Timer calls gameEnd when its countdown hits zero. The shared gameEnded flag stops the timer and
 * fading loops and changes what Escape does. Some levels swap in further picture phases on a win,
 * and a win stores the star count and bonus completion in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameController : MonoBehaviour
{
    GameObject level;
    public GameObject pictureCanvas;
    public int wrongClicks = 0;
    public int diffFound = 0;
    public int hints = 0;
    public Sprite magnifier;
    public Sprite magnifierFaded;
    public GameObject differences;
    public Sprite Hearth;
    public GameObject Hearths;
    public Sprite hintSprite;
    public GameObject hintObj;
    public Sprite starSprite;
    public GameObject starObj;
    public GameObject pauseBG;
    public GameObject pauseScreen;
    public Animator transitionAnimator;
    public GameObject levelCompleted;
    public GameObject leveLFailed;
    public GameObject bonsCompleted;
    public GameObject bonusFailed;
    public bool gameEnded;
    /// <summary>
    /// Replaced in Start by the size of listOfDifferences, so a win needs one Found call per listed
    /// difference.
    /// </summary>
    int numOfDifferences = 5;
    public List<GameObject> listOfDifferences = new List<GameObject>();
    public ParticleSystem hintParticle;
    int levelID;
    public Image objToFade;
    GameObject loadedLevel = null;
    /// <summary>
    /// Counts picture phases already swapped in; gameEnd lets a multi-phase level end only once
    /// this reaches 2.
    /// </summary>
    int finishedPhases = 0;

    /// <summary>
    /// 1 while the pause panel is shown, 0 otherwise; read by Update and OnApplicationPause.
    /// </summary>
    int UIphase = 0;

    public AudioSource audioController;

    public AudioClip click;
    public AudioClip hint;
    public AudioClip lose;
    public AudioClip win;
    public AudioClip missclick;
    public AudioClip found;

    void Awake()
    {
        gameEnded = false;
        // Keeps the object named FromGame alive across the scene loads started by loadScene.
        DontDestroyOnLoad(GameObject.Find("FromGame"));

        //get level id
        levelID = PlayerPrefs.GetInt("currLevel");

        // load level
        level = (GameObject)Resources.Load(PlayerPrefs.GetString("load"), typeof(GameObject));

        loadedLevel = Instantiate(level, pictureCanvas.transform);

        // Only these levels get the repeating fade of objToFade.
        if (levelID == 25 || levelID == 26 || levelID == 27 || levelID == 28 || levelID == 29 || levelID == 32 || levelID == 48 || levelID == 63)
        {
            StartCoroutine(fadingPicture());
        }
    }


    /// <summary>
    /// Each pass waits 3.5 s, fades objToFade in over 1 s, waits 2.5 s and fades it out over 1 s,
    /// so a cycle takes 6 s and the image is fully shown for about 1.5 s. gameEnded is checked only
    /// at the top of a pass, so a pass already under way finishes.
    /// </summary>
    IEnumerator fadingPicture()
    {
        while (!gameEnded)
        {
            yield return new WaitForSeconds(3.5f);

            objToFade.DOFade(1, 1f);
            
            yield return new WaitForSeconds(2.5f);


            objToFade.DOFade(0f, 1f);

        }        

    }

    void Start()
    {

        // Markers beyond the list's size keep their scene state; the loop needs differences to
        // have at least as many children as the list has entries.
        numOfDifferences = listOfDifferences.Count;
        for(int c = 0; c < listOfDifferences.Count; c++)
        {
            differences.transform.GetChild(c).gameObject.SetActive(true);
        }
    }

    public void Found()
    {
        audioController.PlayOneShot(found);

        // Markers fill by child index in the order of finds: the first find turns child 0 into the
        // magnifier, the second child 1.
        differences.transform.GetChild(diffFound).GetComponent<Image>().sprite = magnifier;
        diffFound++;

        if (diffFound >= numOfDifferences)
        {
            // These ranges are the bonus levels, which get the bonus panels instead of the regular
            // ones; the same ranges recur in WrongClick and Timer.
            if (levelID >= 10 && levelID <= 14 || levelID >= 25 && levelID <= 29 || levelID >= 40 && levelID <= 44 || levelID >= 55 && levelID <= 59 || levelID >= 70 && levelID <= 74)
            {

                gameEnd(bonsCompleted); 

            } else
            {
                gameEnd(levelCompleted); 
            }
            
        }

    }

    public void WrongClick()
    {
        audioController.PlayOneShot(missclick);

        // Hearts are marked by child index in the order of wrong clicks; the third wrong click
        // ends the round, so three heart children are used.
        Hearths.transform.GetChild(wrongClicks).GetComponent<Image>().sprite = Hearth;
        wrongClicks++;

        if (wrongClicks >= 3)
        {

            if (levelID >= 10 && levelID <= 14 || levelID >= 25 && levelID <= 29 || levelID >= 40 && levelID <= 44 || levelID >= 55 && levelID <= 59 || levelID >= 70 && levelID <= 74)
            {
                gameEnd(bonusFailed);
            }
            else
            {
                gameEnd(leveLFailed);
            }

        }

    }

    public void hintUsed()
    {

        // hints only runs from 0 to 3. A fourth or later call returns with no sound or change, so
        // the reward 3 - hints in gameEnd never drops below 0.
        if (hints > 2)
        {
            return;
        }



        audioController.PlayOneShot(hint);

        // Each hint marks the child at the same index in both the hint row and the star row.
        hintObj.transform.GetChild(hints).GetComponent<Image>().sprite = hintSprite;
        starObj.transform.GetChild(hints).GetComponent<Image>().sprite = starSprite;
        hints += 1;
    }

    public void ShowPauseScreen()
    {
        pauseBG.GetComponent<Image>().DOFade(0.5f, 0.5f);
        pauseScreen.transform.DOLocalMove(new Vector2(0, 0), 0.5f);
        UIphase = 1;

        // The background's raycast flag flips only after the 0.5 s tween. It is toggled, not set,
        // so it matches the panel only while show and hide calls alternate. The UIphase checks in
        // Update and OnApplicationPause keep a second show from running while paused.
        StartCoroutine(switchRaycast(pauseBG));
    }

    IEnumerator switchRaycast(GameObject go)
    {
        yield return new WaitForSeconds(0.5f);
        go.GetComponent<Image>().raycastTarget = !go.GetComponent<Image>().raycastTarget;
    }



    public void HidePauseScreen()
    {
        pauseBG.GetComponent<Image>().DOFade(0, 0.5f);
        pauseScreen.transform.DOLocalMove(new Vector2(0, -1000), 0.5f);

        UIphase = 0;
        StartCoroutine(switchRaycast(pauseBG));
    }

    void OnApplicationPause(bool pause)
    {
        // Pauses automatically when the app is sent to the background mid-round, unless the pause
        // panel is already up.
        if (pause && !gameEnded && UIphase != 1)
            ShowPauseScreen();
    }


    void Update()
    {

        // Escape on an ended round or on the open pause panel leaves to scene 0; otherwise it
        // opens the pause panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameEnded == true)
            {
                StartCoroutine(loadScene(0));
            }
            else 
            {
                if (UIphase == 1)
                {
                    StartCoroutine(loadScene(0));
                    return;
                }
                
                ShowPauseScreen();
            }
           
            
        }
    }


    public IEnumerator loadScene(int index)
    {
        // The 0.5 s wait lets the exit transition play before the scene at that build index is
        // loaded.
        transitionAnimator.SetTrigger("ExitScene");

        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene(index);      

    }

    /// <summary>
    /// Runs one second after the winning find. It resets the counter and markers, destroys the
    /// shown picture and loads the next phase prefab. That prefab's path adds "p" and the phase
    /// number to the saved path, for example "Levels/Level42p1" after "Levels/Level42".
    /// </summary>
    IEnumerator nextPhase()
    {
        yield return new WaitForSeconds(1f);

        diffFound = 0;
        // Exactly five markers are reset, whatever numOfDifferences is.
        for(int m = 0; m < 5; m++)
        {
            differences.transform.GetChild(m).GetComponent<Image>().sprite = magnifierFaded;
        }

        Destroy(loadedLevel);

        level = Resources.Load<GameObject>(PlayerPrefs.GetString("load") + "p"+finishedPhases.ToString());

        Debug.Log(PlayerPrefs.GetString("load") + "p" + finishedPhases.ToString());
        loadedLevel = Instantiate(level, pictureCanvas.transform);

    }

    public void gameEnd(GameObject screen)
    {
        // Multi-phase levels: 40-44, 51 and 65. A win moves on to the next phase until two phases
        // are done; a fail ends the level at once.
        if((levelID >= 40 && levelID <= 44 || levelID == 51 || levelID == 65) && (screen == levelCompleted || screen == bonsCompleted))
        {
            // finishedPhases starts at 0, so the first two wins load phases p1 and p2 and the
            // third win falls through to the end panel; these levels show three pictures in all.
            if(finishedPhases != 2)
            {
                StartCoroutine(nextPhase());
                // Incremented before the coroutine's one-second wait ends, so nextPhase loads the
                // phase with this number.
                finishedPhases += 1;

                return;
            }
        }

        // Set before the panel appears so the timer and fading loops stop and Escape leaves the
        // scene.
        gameEnded = true;

        // Child 0 of the panel is its backdrop, half-faded like the pause background; child 1 is
        // the star banner used below.
        screen.transform.GetChild(0).GetComponent<Image>().DOFade(0.5f, 0.5f);
        screen.transform.DOLocalMove(new Vector2(0, 0), 0.5f);
        StartCoroutine(switchRaycast(screen.transform.GetChild(0).gameObject));

        if(screen == bonusFailed || screen == leveLFailed)
        {
            audioController.PlayOneShot(lose);
        }
        else
        {
            audioController.PlayOneShot(win);
        }
        
        if(screen == bonsCompleted)
        {
            // Only bonus wins set the completed flag that CrownLighUp and Levels read to show
            // crowns.
            PlayerPrefs.SetInt("level" + PlayerPrefs.GetInt("currLevel") + "completed", 1);
        }

        if(screen == bonsCompleted || screen == levelCompleted)
        {
            StartCoroutine(starsFade(screen.transform.GetChild(1).gameObject));
            // Keeps the best result. With 1 star stored, a win with one hint gives 3 - 1 = 2,
            // which is saved; a later win with two hints gives 1 and leaves 2 in place. A missing
            // key reads as 0, so a win worth 0 saves nothing.
            if (PlayerPrefs.GetInt("level"+PlayerPrefs.GetInt("currLevel")+"stars") < (3 - hints))
            {
                PlayerPrefs.SetInt("level" + PlayerPrefs.GetInt("currLevel") + "stars", (3 - hints));
                PlayerPrefs.SetInt("level" + PlayerPrefs.GetInt("currLevel") + "comp", 1);

            }
        }

    }

    /// <summary>
    /// Lights stars one at a time, 0.4 s apart, after the panel slides in: three for no hints, two
    /// for one hint, one for two hints, none for three.
    /// </summary>
    IEnumerator starsFade(GameObject starsBanner)
    {
        yield return new WaitForSeconds(0.5f);

        if (hints <= 2)
        {
            starsBanner.transform.GetChild(1).GetComponent<Image>().DOFade(1, 0.5f);
            yield return new WaitForSeconds(0.4f);
        }

        if (hints <= 1)
        {
            starsBanner.transform.GetChild(2).GetComponent<Image>().DOFade(1, 0.5f);
            yield return new WaitForSeconds(0.4f);
        }

        if (hints == 0)
        {
            starsBanner.transform.GetChild(3).GetComponent<Image>().DOFade(1, 0.5f);
            yield return new WaitForSeconds(0.4f);
        }
    }
}
