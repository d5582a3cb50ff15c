/*
 * Keeps the button inert and invisible for three seconds, then enables it and restores the colour
 * of its child text. The Image alpha stays 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoThanksButton : MonoBehaviour
{

    void Start()
    {
        StartCoroutine(SetEnabledAfterThreeSeconds());
    }

    IEnumerator SetEnabledAfterThreeSeconds()
    {
        gameObject.GetComponent<Button>().enabled = false;
        gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        // The text's original colour is kept here so it can be restored after the wait.
        Color32 prevColor = gameObject.GetComponentInChildren<Text>().color;
        gameObject.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 0);

        yield return new WaitForSeconds(3);

        gameObject.GetComponent<Button>().enabled = true;
        gameObject.GetComponentInChildren<Text>().color = prevColor;


    }
}
