/*
 * Serializable holder for a single GameObject named actor.
 */
using UnityEngine;

[System.Serializable]
public class VehicleKind
{
	public GameObject actor;
}
