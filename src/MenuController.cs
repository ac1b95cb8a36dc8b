/*
 * Runs a main menu made of two sliding panels and an about overlay, using DOTween for all movement
 * and fades. The private menuPhase records which view is showing, and Update reads it so Escape
 * can step back one level. Start copies the inspector star totals into PlayerPrefs, restores the
 * level scroller's saved snap index and fills the progress bars and their labels. loadScene is a
 * coroutine that callers must start themselves: it fires the exit transition and then loads the
 * scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.ScrollSnaps;
using DG.Tweening;


public class MenuController : MonoBehaviour
{

    public GameObject phaseOne, phaseZero;
    public Animator transitionAnimator;
    public GameObject progressBar1, progressBar2, progressBar3, progressBar4, bonusPrgress1, bonusPrgress2, bonusPrgress3, bonusPrgress4, bonusPrgress5;
    public Text progressBar1Text, progressBar2Text, progressBar3Text, progressBar4Text;
    public int overallStars1, overallStars2, overallStars3, overallStars4, overallStars5;
    public Sprite levelUnlocked, starSprite, crown;
    public DirectionalScrollSnap snap;
    /// <summary>
    /// 0 means phaseZero is centred, 1 means phaseOne is centred, and 2 means the about overlay is
    /// open.
    /// </summary>
    private int menuPhase;
    public AudioSource audioController;
    public AudioClip click;
    public Text AboutText;
    public GameObject aboutBG, aboutContent;

    void Awake()
    {
        // First-run defaults are written only when the key is absent, so saved choices survive.
        // Start later jumps the scroller to the "scroll" index, 15 on a fresh install.
        if (!PlayerPrefs.HasKey("scroll"))
        {
            PlayerPrefs.SetInt("scroll", 15);
        }

            LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());

        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
        }



        // When a GameObject named FromGame exists, the panels are placed at once in the
        // menuPhaseOne layout, with no tween, so the menu opens on phaseOne.
        if (GameObject.Find("FromGame") != null)
        {
            phaseOne.transform.localPosition = new Vector2(0, phaseOne.transform.localPosition.y);
            phaseZero.transform.localPosition = new Vector2(-1900, phaseZero.transform.localPosition.y);
            menuPhase = 1;
        }

        AboutText.text = Application.companyName + "\nv" + Application.version + "\n" + Application.productName + "\n" + "2020";
    }

    void Update()
    {

        // Escape closes the overlay (phase 2), slides back to phaseZero (phase 1), or quits the
        // application (phase 0).
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            if (menuPhase == 2)
            {
                HideInstructions();
            }
            else if (menuPhase == 1)
            {
                menuPhaseZero();
            }
            else
            {
                Application.Quit();
            }
        }
    }
    void Start()
    {
        // The inspector values overwrite whatever PlayerPrefs held, on every Start.
        PlayerPrefs.SetInt("overallstars1", overallStars1);
        PlayerPrefs.SetInt("overallstars2", overallStars2);
        PlayerPrefs.SetInt("overallstars3", overallStars3);
        PlayerPrefs.SetInt("overallstars4", overallStars4);
        PlayerPrefs.SetInt("overallstars5", overallStars5);
        snap.JumpToSnapIndex(PlayerPrefs.GetInt("scroll"));
        // Main bars fill as stars/20 and bonus bars as stars/25. For example, 10 stars gives 0.5
        // and 0.4. Unity clamps fillAmount to 0..1, so 22 stars shows a full main bar.
        progressBar1.GetComponent<Image>().fillAmount = overallStars1 / 20.0f;
        progressBar2.GetComponent<Image>().fillAmount = overallStars2 / 20.0f;
        progressBar3.GetComponent<Image>().fillAmount = overallStars3 / 20.0f;
        progressBar4.GetComponent<Image>().fillAmount = overallStars4 / 20.0f;
        bonusPrgress1.GetComponent<Image>().fillAmount = overallStars1 / 25.0f;
        bonusPrgress2.GetComponent<Image>().fillAmount = overallStars2 / 25.0f;
        bonusPrgress3.GetComponent<Image>().fillAmount = overallStars3 / 25.0f;
        bonusPrgress4.GetComponent<Image>().fillAmount = overallStars4 / 25.0f;
        bonusPrgress5.GetComponent<Image>().fillAmount = overallStars5 / 25.0f;
        // Only totals above 20 cap the label at "20/20" and swap the parent's Image sprite to
        // starSprite. Exactly 20 shows "20/20" from the else branch and keeps the old sprite.
        if (overallStars1 > 20)
        {
            progressBar1Text.text = 20 + "/" + "20";
            progressBar1Text.GetComponent<RectTransform>().parent.GetComponent<Image>().sprite = starSprite;
        }
        else
        {
            progressBar1Text.text = overallStars1.ToString() + "/" + "20";
        }

        if (overallStars2 > 20)
        {
            progressBar2Text.text = 20 + "/" + "20";
            // GetComponentInParent checks the parent itself first, so this finds the parent's
            // Image when it has one and otherwise the nearest ancestor's.
            progressBar2Text.GetComponent<RectTransform>().parent.GetComponentInParent<Image>().sprite = starSprite;
        }
        else
        {
            progressBar2Text.text = overallStars2.ToString() + "/" + "20";
        }

        if (overallStars3 > 20)
        {
            progressBar3Text.text = 20 + "/" + "20";
            progressBar3Text.GetComponent<RectTransform>().parent.GetComponentInParent<Image>().sprite = starSprite;
        }
        else
        {
            progressBar3Text.text = overallStars3.ToString() + "/" + "20";
        }

        if (overallStars4 > 20)
        {
            progressBar4Text.text = 20 + "/" + "20";
            progressBar4Text.GetComponent<RectTransform>().parent.GetComponentInParent<Image>().sprite = starSprite;
        }
        else
        {
            progressBar4Text.text = overallStars4.ToString() + "/" + "20";
        }

    }

    public void menuPhaseOne()
    {

        // Both panels keep their current y. phaseOne slides to centre and phaseZero slides off to
        // x=-1900 over 0.9 s.
        phaseOne.transform.DOLocalMove(new Vector2(0, phaseOne.transform.localPosition.y), 0.9f, false);
        phaseZero.transform.DOLocalMove(new Vector2(-1900, phaseZero.transform.localPosition.y), 0.9f, false);
        menuPhase = 1;


    }

    public void menuPhaseZero()
    {

        // Reverses menuPhaseOne, but phaseOne exits to the right at x=1700.
        phaseOne.transform.DOLocalMove(new Vector2(1700, phaseOne.transform.localPosition.y), 0.9f, false);
        phaseZero.transform.DOLocalMove(new Vector2(0, phaseZero.transform.localPosition.y), 0.9f, false);
        menuPhase = 0;

    }


    public void ShowInstructions()
    {

        menuPhase = 2;
        // The background is activated before its fade starts so the 0.5 s fade to 75% alpha is
        // visible.
        aboutBG.SetActive(true);
        aboutBG.GetComponent<Image>().DOFade(0.75f, 0.5f);
        aboutContent.transform.DOLocalMove(new Vector2(0, 0), 0.5f, false);


    }

    public void HideInstructions()
    {
        menuPhase = 0;
        // onFinish waits the same 0.5 s as the fade and slide, so the background is disabled only
        // after it has faded out.
        StartCoroutine(onFinish());
        aboutBG.GetComponent<Image>().DOFade(0, 0.5f);
        aboutContent.transform.DOLocalMove(new Vector2(0, 1300), 0.5f, false);


    }


    public IEnumerator loadScene(int index)
    {
        transitionAnimator.SetTrigger("ExitScene");
        // The half-second wait gives the "ExitScene" animation time to play before the scene is
        // swapped.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(index);

    }

    IEnumerator onFinish()
    {
        yield return new WaitForSeconds(0.5f);

        aboutBG.SetActive(false);

    }
}
