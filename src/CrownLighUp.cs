/*
 * Swaps this UI Image's sprite for the crown once every level of one five-level bonus group has a
 * saved completion flag of 1. The ID field picks the group. The check runs once in Start, so a
 * group finished later in the same scene only shows its crown after the scene loads again.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class CrownLighUp : MonoBehaviour
{

    public int ID;
    public Sprite Crown;
    // Start is called before the first frame update
    void Start()
    {
        // ID 0 to 4 map to levels 10-14, 25-29, 40-44, 55-59 and 70-74; any other ID leaves the
        // sprite as it is.
        switch (ID)
        {
            case 0:
                // Keys are built by string concatenation, so level 10 reads "level10completed".
                // GameController.gameEnd sets these keys to 1 only when a bonus level is won, and
                // a missing key reads as 0, so all five levels must have been won.
                if (PlayerPrefs.GetInt("level" + 10 + "completed") == 1 && PlayerPrefs.GetInt("level" + 11 + "completed") == 1 && PlayerPrefs.GetInt("level" + 12 + "completed") == 1 && PlayerPrefs.GetInt("level" + 13 + "completed") == 1 && PlayerPrefs.GetInt("level" + 14 + "completed") == 1)
                {
                    //complete
                    gameObject.GetComponent<Image>().sprite = Crown;
                }
                break;

            case 1:
                if (PlayerPrefs.GetInt("level" + 25 + "completed") == 1 && PlayerPrefs.GetInt("level" + 26 + "completed") == 1 && PlayerPrefs.GetInt("level" + 27 + "completed") == 1 && PlayerPrefs.GetInt("level" + 28 + "completed") == 1 && PlayerPrefs.GetInt("level" + 29 + "completed") == 1)
                {
                    //complete
                    gameObject.GetComponent<Image>().sprite = Crown;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("level" + 40 + "completed") == 1 && PlayerPrefs.GetInt("level" + 41 + "completed") == 1 && PlayerPrefs.GetInt("level" + 42 + "completed") == 1 && PlayerPrefs.GetInt("level" + 43 + "completed") == 1 && PlayerPrefs.GetInt("level" + 44 + "completed") == 1)
                {
                    //complete
                    gameObject.GetComponent<Image>().sprite = Crown;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("level" + 55 + "completed") == 1 && PlayerPrefs.GetInt("level" + 56 + "completed") == 1 && PlayerPrefs.GetInt("level" + 57 + "completed") == 1 && PlayerPrefs.GetInt("level" + 58 + "completed") == 1 && PlayerPrefs.GetInt("level" + 59 + "completed") == 1)
                {
                    //complete
                    gameObject.GetComponent<Image>().sprite = Crown;
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("level" + 70 + "completed") == 1 && PlayerPrefs.GetInt("level" + 71 + "completed") == 1 && PlayerPrefs.GetInt("level" + 72 + "completed") == 1 && PlayerPrefs.GetInt("level" + 73 + "completed") == 1 && PlayerPrefs.GetInt("level" + 74 + "completed") == 1)
                {
                    //complete
                    gameObject.GetComponent<Image>().sprite = Crown;
                }
                break;

        }
    }

  
}
