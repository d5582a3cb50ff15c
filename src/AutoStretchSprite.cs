/*
 * Scales this object's sprite so it covers the main orthographic camera's view. It runs once at
 * start and, while ExecuteOnUpdate is set, again on every physics step. Without KeepAspectRatio
 * each axis is stretched on its own; with it, the larger of the two fit ratios is used on both
 * axes.
 */
using UnityEngine;

public class AutoStretchSprite : MonoBehaviour
{
    public bool KeepAspectRatio = false;
    public bool ExecuteOnUpdate = true;

    // Use this for initialization
    void Start()
    {
        Resize(KeepAspectRatio);
    }

    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
            Resize(KeepAspectRatio);
    }

    void Resize(bool keepAspect = false)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        transform.localScale = new Vector3(1, 1, 1);

        var width = sr.sprite.bounds.size.x;
        var height = sr.sprite.bounds.size.y;

        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // The world width follows from the screen aspect: orthographicSize 5 on a 1080x1920 screen
        // gives a height of 10 and a width of 10 / 1920 * 1080 = 5.625.
        var worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;

        Vector3 scale = new Vector3(1, 1, 1);

        if (keepAspect)
        {
            // Using the larger ratio covers the whole view and crops the other axis: a 2x2 sprite
            // on that 5.625x10 view gets scale 5 on both axes.
            if ((worldScreenWidth / width) > (worldScreenHeight / height))
            {
                scale.x = (worldScreenWidth / width);
                scale.y = scale.x;
            }
            else
            {
                scale.y = (worldScreenHeight / height);
                scale.x = scale.y;
            }
        }

        else
        {
            scale.x = (worldScreenWidth / width);
            scale.y = (worldScreenHeight / height);
        }

        transform.localScale = scale;
    }
}
