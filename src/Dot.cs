/*
 * Hides this object when any 2D trigger collider enters it, logging the hit.
 */
using UnityEngine;

public class Dot : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Triggered");
        this.gameObject.SetActive(false);
    }
}
