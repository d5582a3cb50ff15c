/*
 * Plain data holders: a named animation is a list of line steps, each giving a direction, an
 * angle, a duration, an easing type and a delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class Animation {
    public string animationName;
    public List<AnimationLine> list;
}

public class AnimationLine
{
    public Vector3 direction;
    public float angle;
    public float time; // Time of line move
    public LeanTweenType tweenType;
    public float delayTime;

    /// <summary>
    /// Copies each argument into its field without checks.
    /// </summary>
    public AnimationLine(Vector3 direction, float angle, float time, LeanTweenType tweenType, float delayTime)
    {
        this.direction = direction;
        this.angle = angle;
        this.time = time;
        this.tweenType = tweenType;
        this.delayTime = delayTime;
    }
}
