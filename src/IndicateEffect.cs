/*
 * Nudges the object 50 units right of its starting x over 0.5 s, three times per cycle, with
 * delayed cycles repeating endlessly.
 */
using UnityEngine;

public class IndicateEffect : MonoBehaviour
{

    private void Start()
    {
        Vector3 pos = gameObject.transform.position;
        LeanTween.delayedCall(gameObject, 3, () =>
         {
             LeanTween.moveX(gameObject, pos.x + 50, 0.5f).setEase(LeanTweenType.linear).setOnComplete(()=>{
                 
             }).setRepeat(3);
         }).setDelay(2).setRepeat(-1);
    }
}
