/*
 * Runs a meditation challenge. Three seconds after start the logo fades out, and the start button
 * fades in once signal quality reads zero or demo mode is on. Clicking start polls meditation once
 * per second. After five consecutive readings above 70 it shows a win tip for five seconds, then
 * the back button, which restores the start button.
 */
using UnityEngine;
using System.Collections;

public class Wine : MonoBehaviour {
    public GameObject startButton;
    
    public GameObject winTip;

    public GameObject backButton;

    public GameObject logo;

    public int medTime;

	// Use this for initialization
	void Start () {
        StartCoroutine("ShowStartButton");
	}

    IEnumerator ShowStartButton()
    {
        yield return new WaitForSeconds(3);
        TweenAlpha.Begin(logo, 0.5f, 0);
        while (ThinkGearManager.instance.GetWave_quality()!=0)
        {
            if (ThinkGearManager.instance.isDemo)
            {
                break;
            }
            yield return null;
        }
        TweenAlpha.Begin(startButton, 0.5f, 1);
    }

    public void ClickStart()
    {
        TweenAlpha.Begin(startButton, 0.5f, 0);
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        medTime = 0;
        while (true)
        {
            if (ThinkGearManager.instance.GetMeditation()>70)
            {
                medTime++;
            }
            else
            {
                // Any reading at or below 70 resets the streak to zero.
                medTime = 0;
            }
            if (medTime>=5)
            {
                break;
            }
            yield return new WaitForSeconds(1);
        }
        TweenAlpha.Begin(winTip, 0.5f, 1);
        yield return new WaitForSeconds(5);
        TweenAlpha.Begin(winTip, 0.5f, 0);
        backButton.SetActive(true);
    }

    public void ClickBack()
    {
        backButton.SetActive(false);
        TweenAlpha.Begin(startButton, 0.5f, 1);
    }
}
