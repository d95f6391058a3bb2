/*
 * When a pickup is assigned and F is pressed outside pause, this finds the Weapon whose Name
 * matches the pickup object's name. It adds a hidden instance under the WeaponManager, switches to
 * it and destroys the pickup.
 */
using UnityEngine;

public class WeaponPickUp : MonoBehaviour {

	[HideInInspector]
	public GameObject WeaponToPick;

	public void AssignWeapon(GameObject item)
	{
		WeaponToPick = item;
	}

	void Update()
	{
		if (WeaponToPick == null || RoomMultiplayerMenu.instance.isPaused || !CFInput.GetKeyDown(KeyCode.F))
		{
			return;
		}

		Weapon weapon = GameResources.instance.GameWeapons.Find(w => w.Name == WeaponToPick.name);
		WeaponManager manager = GetComponentInChildren<WeaponManager>();

		GameObject wpn = Instantiate(weapon.Prefab, manager.transform.position + weapon.OffsetFromCamera, Quaternion.identity);
		wpn.transform.SetParent(manager.transform);
		wpn.SetActive(false);
		manager.allWeapons.Add(wpn.GetComponent<WeaponScript>());

		manager.StartCoroutine(manager.SwitchWeapons(manager.allWeapons[manager.index].gameObject, wpn));
		// index moves to the new weapon after the switch starts, because the switch call already
		// took the old weapon from the previous index.
		manager.index = manager.allWeapons.Count - 1;

		Destroy(WeaponToPick);
		WeaponToPick = null;
	}
}
