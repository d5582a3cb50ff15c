/*
 * Makes the object wobble forever: after a random 2–5 s wait it springs 20–50 degrees forward,
 * five times, with back swings of separately drawn 20–50 degrees, then waits again.
 */
using UnityEngine;

public class GiftRotation : MonoBehaviour
{
    private void Start()
    {
        LeanTween.delayedCall(gameObject, UnityEngine.Random.Range(2f, 5f), () =>
        {
            LeanTween.rotateAround(gameObject, Vector3.forward, UnityEngine.Random.Range(20f, 50f),UnityEngine.Random.Range(0.2f,0.5f)).setEaseSpring()
                       .setOnComplete(()=>{
                           LeanTween.rotateAround(gameObject,Vector3.back,UnityEngine.Random.Range(20f,50f),0.2f);   
                       })
                       .setRepeat(5);
        }).setOnCompleteOnStart(true).setRepeat(-1);

    }
}
