/*
 * Turns this object every frame to face the main camera, cached once in Awake.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	Camera myCam;
	private void Awake()
	{
		myCam = Camera.main;
	}

	void Update()
	{
		transform.LookAt(myCam.transform);
	}
}
