using UnityEngine;

public class FlyScript : MonoBehaviour
{
    void Start()
    {
        // Each item left on a finished target flies down and outward on its own side, spinning,
        // and is destroyed when it leaves the screen.
        Vector3 pos = transform.position;
        LeanTween.move(gameObject, new Vector3(pos.x * 4 + UnityEngine.Random.Range(-2f, 2f), -16f, 0f), 1f).setDestroyOnComplete(true);
        LeanTween.rotateAround(gameObject, Vector3.forward, UnityEngine.Random.Range(360f, 720f), 1f);
    }
}
