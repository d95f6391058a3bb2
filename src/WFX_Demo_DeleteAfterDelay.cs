/*
 * Counts delay down by frame time and destroys the object once it drops below zero.
 */
using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour {

public float delay = 1;

void Update () {
	delay -= Time.deltaTime;
	if (delay < 0) {
		Destroy(gameObject);
	}
}
}
