/*
 * Fades this object's UI Image through coroutines. FadeMe raises its alpha by half a unit per
 * second until it is fully opaque, and FadeOutMe lowers it the same way until it is at most 0.7.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DoFade : MonoBehaviour
{
    public void FadeMe()
    {
        StartCoroutine(Fade());
    }

    public void FadeOutMe()
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator Fade()
    {
        Image mask = GetComponent<Image>();
        // From alpha 0 this takes about two seconds.
        while (mask.color.a < 1.0f)
        {
            mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, mask.color.a + (Time.deltaTime / 2.0f));
            yield return null;
        }
    }

    IEnumerator FadeOut()
    {
        Image mask = GetComponent<Image>();
        while (mask.color.a > 0.7f)
        {
            mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, mask.color.a - (Time.deltaTime / 2.0f));
            yield return null;
        }
    }
}
