/*
 * Counts down three minutes on ten timed levels and fails the round when it reaches zero; on any
 * other level the timer object disables itself in Awake. Ticking stops as soon as GameController's
 * gameEnded is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    int seconds = 3 * 60;

    GameController control;

    int levelID;

    Text time;

    void Awake()
    {
        time = gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        levelID = PlayerPrefs.GetInt("currLevel");


        control = GameObject.Find("GM").GetComponent<GameController>();

        // The timed levels; on all others the timer is hidden.
        if (levelID == 4 || levelID == 8 || levelID == 16 || levelID == 21 || levelID == 30 || levelID == 38 || levelID == 47 || levelID == 53 || levelID == 61 || levelID == 69 )
        {
            StartCoroutine(levelTimer());

        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator levelTimer()
    {
        time.text = "3:00";

        while (!control.gameEnded)
        {
            // Waits one second, then shows the remaining time, so 179 s becomes "2:59" and 5 s
            // becomes "0:05".
            yield return new WaitForSeconds(1);

            seconds -= 1;

            TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);
            time.text = string.Format("{0:D1}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

            // The loop stops once the game ends, so time running out fails the level only once.
            if (seconds == 0)
            {

                // Bonus levels fail with the bonus panel, the rest with the regular one.
                if (levelID >= 10 && levelID <= 14 || levelID >= 25 && levelID <= 29 || levelID >= 40 && levelID <= 44 || levelID >= 55 && levelID <= 59 || levelID >= 70 && levelID <= 74)
                {
                    control.gameEnd(control.bonusFailed);
                }
                else
                {
                    control.gameEnd(control.leveLFailed);
                }

            }
        }

    }

}
