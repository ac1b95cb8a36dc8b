/*
 * Replaces this Image's sprite with a bonus background once the chosen group has at least 25
 * stars, the same total that unlocks that group's bonus levels in Levels. The check runs once in
 * Start and reads MenuController totals that the level buttons fill during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class bonusBackground : MonoBehaviour
{
    MenuController control;
    public Sprite backGround;

    public int ID;

    // Start is called before the first frame update
    void Start()
    {
        control = GameObject.Find("GM").GetComponent<MenuController>();

        // ID 0 to 4 pick totals 1 to 5; any other ID keeps the current sprite.
        switch (ID)
        {
            case 0:
                if (control.overallStars1 >= 25)
                {
                    gameObject.GetComponent<Image>().sprite = backGround;
                }
                break;
            case 1:
                if (control.overallStars2 >= 25)
                {
                    gameObject.GetComponent<Image>().sprite = backGround;
                }
                break;
            case 2:
                if (control.overallStars3 >= 25)
                {
                    gameObject.GetComponent<Image>().sprite = backGround;
                }
                break;
            case 3:
                if (control.overallStars4 >= 25)
                {
                    gameObject.GetComponent<Image>().sprite = backGround;
                }
                break;
            case 4:
                if (control.overallStars5 >= 25)
                {
                    gameObject.GetComponent<Image>().sprite = backGround;
                }
                break;

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
