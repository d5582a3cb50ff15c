/*
 * On each enable, spins the object full turns about local z, linearly.
 */
using UnityEngine;

public class RotateEffect : MonoBehaviour {
	public int repeat;
	public float speed = 5f;
	
	private void OnEnable()
	{
		LeanTween.rotateAroundLocal (gameObject, Vector3.forward, 360, speed).setEaseLinear().setRepeat(repeat);
	}
}
