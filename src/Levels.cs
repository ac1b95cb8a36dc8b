/*
 * Sets up one level button on the menu. In Awake it marks the crown and earned stars from
 * PlayerPrefs and adds those stars to the MenuController's per-group totals. In Start it shows the
 * button as locked or unlocked by those totals, and onClick saves the chosen level and loads the
 * game scene. Start can read the full totals because Unity runs all Awake calls of the loaded
 * objects before any Start.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class Levels : MonoBehaviour
{
    public int levelID;
    MenuController control;

    public Sprite star;

    void Awake()
    {
        // Needs an object named GM that carries a MenuController.
        control = GameObject.Find("GM").GetComponent<MenuController>();

        if(PlayerPrefs.GetInt("level" + levelID + "completed") == 1)
        {
            transform.GetChild(1).GetComponent<Image>().sprite = control.crown;
        }

        //setting stars

            if (PlayerPrefs.GetInt("level" + levelID + "stars") > 2)
            {
                // Three checks, at stored counts above 2, 1 and 0, each set one star sprite and
                // add 1 to the group total, so a level with 2 stars adds 2.
                try
                {
                    // If the child is missing or has no SpriteRenderer, the exception is swallowed
                    // and the star still counts toward the total.
                    gameObject.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = star;
                }
                catch
                {

                }

                // Only regular levels count: 0-9 feed group 1, 15-24 group 2, 30-39 group 3, 45-54
                // group 4 and 60-69 group 5; bonus levels add nothing.
                if (levelID >= 0 && levelID <= 9)
                {
                    control.overallStars1 += 1;
                }

                if (levelID >= 15 && levelID <= 24)
                {
                    control.overallStars2 += 1;
                }

                if (levelID >= 30 && levelID <= 39)
                {
                    control.overallStars3 += 1;
                }

                if (levelID >= 45 && levelID <= 54)
                {
                    control.overallStars4 += 1;
                }

                if (levelID >= 60 && levelID <= 69)
                {
                    control.overallStars5 += 1;
                }
            }

            if (PlayerPrefs.GetInt("level" + levelID + "stars") > 1)
            {
                try
                {
                    gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = star;
                }
                catch
                {

                }

                if (levelID >= 0 && levelID <= 9)
                {
                    control.overallStars1 += 1;
                }

                if (levelID >= 15 && levelID <= 24)
                {
                    control.overallStars2 += 1;
                }

                if (levelID >= 30 && levelID <= 39)
                {
                    control.overallStars3 += 1;
                }

                if (levelID >= 45 && levelID <= 54)
                {
                    control.overallStars4 += 1;
                }

                if (levelID >= 60 && levelID <= 69)
                {
                    control.overallStars5 += 1;
                }
            }

            if (PlayerPrefs.GetInt("level" + levelID + "stars") > 0)
            {
                try
                {
                    gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = star;
                }
                catch
                {

                }

                if (levelID >= 0 && levelID <= 9)
                {
                    control.overallStars1 += 1;
                }

                if (levelID >= 15 && levelID <= 24)
                {
                    control.overallStars2 += 1;
                }

                if (levelID >= 30 && levelID <= 39)
                {
                    control.overallStars3 += 1;
                }

                if (levelID >= 45 && levelID <= 54)
                {
                    control.overallStars4 += 1;
                }

                if (levelID >= 60 && levelID <= 69)
                {
                    control.overallStars5 += 1;
                }
            }
      
    }

    void Start()
    {
        // A bonus group needs 25 stars from the ten levels before it, and the next ten regular
        // levels need 20 from those same levels. With 10 × 3 = 30 stars possible, levels 15-24
        // open at 20 stars from levels 0-9 and bonus levels 10-14 at 25. Levels 0-9 match no
        // clause and always show as unlocked.
        if ((levelID >= 10 && levelID <= 14 && control.overallStars1 < 25) || (levelID >= 15 && levelID <= 24 && control.overallStars1 < 20) ||
            (levelID >= 25 && levelID <= 29 && control.overallStars2 < 25) || (levelID >= 30 && levelID <= 39 && control.overallStars2 < 20) ||
            (levelID >= 40 && levelID <= 44 && control.overallStars3 < 25) || (levelID >= 45 && levelID <= 54 && control.overallStars3 < 20) ||
            (levelID >= 55 && levelID <= 59 && control.overallStars4 < 25) || (levelID >= 60 && levelID <= 69 && control.overallStars4 < 20) ||
            (levelID >= 70 && levelID <= 74 && control.overallStars5 < 25) )
        {
            try
            {
                // The lock image sits under child 3 on most buttons; if that child is absent, the
                // image under child 0 is faded instead.
                gameObject.transform.GetChild(3).GetChild(0).GetComponent<Image>().DOFade(0.5f, 0.1f);
            }
            catch
            {
                gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().DOFade(0.5f, 0.1f);
            }

                
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = control.levelUnlocked;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onClick()
    {

        int snapIndex;

        // Saves the snap index reported for this button's parent as "scroll". When that index is 0
        // the grandparent is tried, and a failure there keeps the value already saved.
        control.snap.GetSnapIndexOfChild(gameObject.GetComponent<RectTransform>().parent.GetComponent<RectTransform>(), out snapIndex);
        PlayerPrefs.SetInt("scroll", snapIndex);
        if (snapIndex == 0)
        {
            try
            {
                control.snap.GetSnapIndexOfChild(gameObject.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().parent.GetComponent<RectTransform>(), out snapIndex);
                PlayerPrefs.SetInt("scroll", snapIndex);
            }
            catch
            {

            }
        }

        // Same thresholds as Start, with levels 0-9 always playable, so a locked button does
        // nothing on click.
        if(levelID >= 0 && levelID <= 9 || (levelID >= 10 && levelID <= 14 && control.overallStars1 >= 25) || (levelID >= 15 && levelID <= 24 && control.overallStars1 >= 20) ||
            (levelID >= 25 && levelID <= 29 && control.overallStars2 >= 25) || (levelID >= 30 && levelID <= 39 && control.overallStars2 >= 20) ||
            (levelID >= 40 && levelID <= 44 && control.overallStars3 >= 25) || (levelID >= 45 && levelID <= 54 && control.overallStars3 >= 20) ||
            (levelID >= 55 && levelID <= 59 && control.overallStars4 >= 25) || (levelID >= 60 && levelID <= 69 && control.overallStars4 >= 20) ||
            (levelID >= 70 && levelID <= 74 && control.overallStars5 >= 25))
        {
            // Resource names are one above the ID, so level 0 loads "Levels/Level1";
            // GameController reads both keys when scene 1 starts.
            PlayerPrefs.SetString("load", "Levels/Level" + (levelID + 1));
            PlayerPrefs.SetInt("currLevel", levelID);
            Debug.Log(PlayerPrefs.GetString("load"));
            StartCoroutine(control.loadScene(1));
        }
       
    }
}
