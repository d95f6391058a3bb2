/*
 * Spins this object about Axis at RotarSpeed degrees per second.
 */
using UnityEngine;

public class RotorController : MonoBehaviour
{
	public float RotarSpeed;
	public Vector3 Axis = Vector3.up;

	void Update()
	{
		transform.Rotate(Axis * RotarSpeed * Time.deltaTime);
	}
}
