/*
 * Keeps the first awakened component of type T in a static instance and destroys later duplicate
 * components.
 */
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	public static T instance { get; protected set; }

	private void Awake()
	{
		if (instance != null && instance != this)
			Destroy(this);
		else
			instance = (T)this;
	}
}
