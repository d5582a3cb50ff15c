/*
 * Scales the object to level and back, endlessly, each leg lasting speed seconds.
 */
using UnityEngine;

public class BounceEffect : MonoBehaviour
{
    public float speed;
    public float level = 0.75f;
    // Use this for initialization
    void Start()
    {
        LeanTween.scale(gameObject, new Vector3(level, level, 1), speed).setLoopPingPong().setRepeat(-1);
    }
}
