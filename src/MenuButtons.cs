/*
 * One script serves several menu buttons, with buttID choosing the click action: start, music
 * toggle, instructions, back to menu, or leave instructions. The music button keeps its icon, the
 * "music" PlayerPrefs value and the MenuController's audio mute in step.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class MenuButtons : MonoBehaviour
{
    public Sprite musicOn;
    public Sprite musicOff;
    public int buttID;
    MenuController control;
    private void Start()
    {
        control = GameObject.Find("GM").GetComponent<MenuController>();

        if (buttID == 1)
        {
            // A missing "music" key reads as 0, so music starts muted until toggled on.
            if (PlayerPrefs.GetInt("music") == 0)
            {
                gameObject.GetComponent<Image>().sprite = musicOff;
                control.audioController.mute = true;
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = musicOn;
                control.audioController.mute = false;
            }
        }
    }
    public void onClick()
    {
        // The click sound plays for every button; a buttID outside 0-4 only plays the sound.
        control.audioController.PlayOneShot(control.click);
        switch (buttID)
        {
            //start 
            case 0:
                control.menuPhaseOne();
                break;
            //music
            case 1:
                if (PlayerPrefs.GetInt("music") == 0)
                {
                    gameObject.GetComponent<Image>().sprite = musicOn;
                    PlayerPrefs.SetInt("music", 1);
                    control.audioController.mute = false;
                }
                else
                {
                    gameObject.GetComponent<Image>().sprite = musicOff;
                    PlayerPrefs.SetInt("music", 0);
                    control.audioController.mute = true;
                }
                break;
            //instruction
            case 2:
                control.ShowInstructions();
                break;
            //menu
            case 3:
                control.menuPhaseZero();
                break;
            //backToMenu
            case 4:
                control.HideInstructions();
                break;


        }
    }

}
