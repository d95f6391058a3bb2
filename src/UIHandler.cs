/*
 * Exposes itself as a static instance that holds two interface GameObject references.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour {

	public static UIHandler instance;

	public GameObject LoginInterface;
	public GameObject UserInfoAndRegionSelect;

	private void Awake()
	{
		instance = this;
	}
}
