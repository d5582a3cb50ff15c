/*
 * Sets the camera zoom from the screen aspect and creates the game and sound managers if none
 * exist yet.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject soundManager;


    private void Awake()
    {
        // Only an exact 9:16 ratio (1080×1920 gives 0.5625) gets size 5; any other ratio, such as
        // 1080×2340, gets the larger view of 6.
        if ((Screen.width * 1.0 / Screen.height) * 1.0 != 0.5625)
        {
            Camera camera = gameObject.GetComponent<Camera>();
            camera.orthographicSize = 6;
        }
        else
        {
            gameObject.GetComponent<Camera>().orthographicSize = 5;
        }
        if (GameManager.instance == null)
            Instantiate(gameManager);

        if (SoundManager.instance == null)
            Instantiate(soundManager);

    }
   
}
