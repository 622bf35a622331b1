/*
 * Creates a persistent GameObject that carries a TapsellWrapper, which survives scene loads.
 */
using UnityEngine;

public class TapsellObject {
	public TapsellWrapper wrapper;
	public GameObject gameObject;

	public TapsellObject ()
	{
		gameObject = new GameObject ("TapsellObject");
		GameObject.DontDestroyOnLoad (gameObject);
		wrapper = gameObject.AddComponent<TapsellWrapper> ();
	}
}
