/*
 * Runs a visible per-second countdown, then reveals goShow and hides itself; a value of 0 reveals
 * goShow at once and -1 hides everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SolbeTro;

public class CountDownAndShow : MonoBehaviour
{
    public Text countDownText;
    public GameObject goShow;
    public GameObject goRoot;
    public int countDownSeconds = 3;

    void OnEnable()
    {
        goShow.SetActive(false);
        // Stopping by name halts a countdown left over from an earlier enable, because it was
        // started with the same string.
        StopCoroutine("CountDown");
        if (countDownSeconds == 0)
        {
            goRoot.SetActive(false);
            goShow.SetActive(true);
        }
        else if (countDownSeconds == -1)
        {
            goRoot.SetActive(false);
            goShow.SetActive(false);
        }
        else
        {
            StartCoroutine("CountDown", countDownSeconds);
        }
    }

    IEnumerator CountDown(int seconds)
    {
        goRoot.SetActive(true);

        countDownText.text = seconds.ToString();
        // With 3, the text shows 3, 2, 1, 0 and then -1, over four one-second waits with four
        // ticks of sound.
        while (seconds >= 0)
        {
            seconds--;
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_CountDown);
            yield return new WaitForSeconds(1);
            countDownText.text = seconds.ToString();
        }
        goShow.SetActive(true);
        gameObject.SetActive(false);
        goRoot.SetActive(false);
    }
}
