/*
 * Carries only a TeamID number set in the inspector.
 */
using UnityEngine;

public class TeamPicker : MonoBehaviour {
	
	public int TeamID;
}
