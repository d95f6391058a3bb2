/*
 * Serializable weapon entry holding unlock level, icon, prefab and camera offset.
 */
using UnityEngine;

[System.Serializable]
public class Weapon
{
	public string Name;
	public int LevelRequired;
	public bool IsUnlocked;
	public Sprite Icon;
	public GameObject Prefab;
	public Vector3 OffsetFromCamera;
	public bool AddOnStart;
}
