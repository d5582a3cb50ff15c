/*
 * After a delay, sways the object linearly to 15 local units right of its starting x over one
 * second, then to 15 units left over another second, and repeats indefinitely. The start position
 * is captured once, so each sway is measured from the original x.
 */
using UnityEngine;

public class AnimateForkFightText : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vector3 pos = gameObject.transform.localPosition;
        LeanTween.delayedCall(gameObject, 2f, () =>
        {
            LeanTween.moveLocalX(gameObject, pos.x + 15, 1f).setEase(LeanTweenType.linear)
            .setOnComplete(() =>
            {
                LeanTween.moveLocalX(gameObject, pos.x - 15, 1f).setEase(LeanTweenType.linear)
                .setOnComplete(() =>
                {
                });
            });           
        }).setDelay(2f).setRepeat(-1);
	}
}
