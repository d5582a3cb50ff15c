/*
 * Rotates the circle endlessly with LeanTween. On start it takes the current level's animation
 * from GameManager and chains its lines one after another, each a rotation with its own axis,
 * angle, duration, ease and delay. The chain restarts after the summed durations and delays. If
 * building it throws, for example because no animation is set, a fixed six-step back-and-forth
 * spin is used instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Circle : MonoBehaviour
{
    private Animation anim;
    public GameObject spineAnimation;
    // Use this for initialization
    void Start()
    {
        anim = GameManager.GetCurrentAnimation();
        setRotationAnimation();
    }

    public void setRotationAnimation()
    {
        try
        {
            Animation();
        }
        catch (Exception e)
        {
            AnimationX();
        }
    }

    void Animation()
    {
        List<AnimationLine> lines = anim.list;

        // The delayed call fires at once and then again after each total of all times and delays:
        // lines of 2 s with a 0.5 s delay and 3 s with none repeat every 5.5 seconds. Only this
        // setup is inside the try in setRotationAnimation; exceptions in later callbacks are not
        // caught there.
        LeanTween.delayedCall(this.gameObject, lines.Sum(x => x.time + x.delayTime), () =>
        {
            GetAnimationLine(lines, 0);
        }).setOnCompleteOnStart(true).setRepeat(-1);
    }

    LTDescr GetAnimationLine(List<AnimationLine> lines, int index)
    {
        // Each line starts the next on completion and the last line ends the chain; an index past
        // the end, or an empty list, returns null.
        if (index == lines.Count - 1)
        {
            return LeanTween.rotateAround(this.gameObject, lines[index].direction, lines[index].angle, lines[index].time).setEase(lines[index].tweenType).setDelay(lines[index].delayTime);

        }
        else if (index < lines.Count - 1)
        {
            return LeanTween.rotateAround(this.gameObject, lines[index].direction, lines[index].angle, lines[index].time).setEase(lines[index].tweenType).setDelay(lines[index].delayTime).setOnComplete(() => { GetAnimationLine(lines, index + 1); });
        }
        return null;
    }

    void AnimationX()
    {
        // The six fallback spins take 3 + 4 + 5 + 5 + 4 + 4 = 25 seconds, the same as the repeat
        // interval, so each cycle starts as the previous one ends.
        LeanTween.delayedCall(this.gameObject, 25, () =>
        {
            LeanTween.rotateAround(this.gameObject, Vector3.forward, 360, 3).setEase(LeanTweenType.easeInOutBack).setOnComplete(() =>
            {
                LeanTween.rotateAround(this.gameObject, Vector3.back, 450, 4).setEase(LeanTweenType.easeInOutBack).setOnComplete(() =>
                {
                    LeanTween.rotateAround(this.gameObject, Vector3.forward, 540, 5).setEase(LeanTweenType.easeInOutBack).setOnComplete(() =>
                    {
                        LeanTween.rotateAround(this.gameObject, Vector3.back, 540, 5).setEase(LeanTweenType.easeInOutBack).setOnComplete(() =>
                        {
                            LeanTween.rotateAround(this.gameObject, Vector3.forward, 450, 4).setEase(LeanTweenType.easeInOutBack).setOnComplete(()=>
                            {
                                LeanTween.rotateAround(this.gameObject, Vector3.back, 450, 4).setEase(LeanTweenType.easeInOutBack);
                            });
                        });
                    });
                });
            });
        }).setOnCompleteOnStart(true).setRepeat(-1);
    }
}
