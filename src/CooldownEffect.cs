using UnityEngine;
using UnityEngine.UI;

public class CooldownEffect : MonoBehaviour {

    public Image image;
    public float waitTime = 10.0f;

    // Update is called once per frame
    void Update()
    {
        // Drains a full fill in waitTime seconds and goes on subtracting every frame.
        image.fillAmount -= 1.0f / waitTime * Time.deltaTime;
    }
}
