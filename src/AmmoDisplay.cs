/*
 * In each late update, writes the remaining ammo to the object's Text. In Vehicle mode it shows
 * the helicopter's shots left before cooldown, or nothing for other vehicles. Otherwise it shows
 * the bullets left in the selected weapon under the detector's WeaponManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoDisplay : MonoBehaviour {

	public static AmmoDisplay instance;
	public AmmoDisplayMode mode;
	public GameObject CurrentVehicle;

	private Text text;

	void Awake()
	{
		instance = this;
		text = GetComponent<Text>();
	}

	void LateUpdate()
	{
		if (mode == AmmoDisplayMode.Vehicle)
		{
			HelicopterBehaviour helicopter = CurrentVehicle.GetComponent<HelicopterBehaviour>();

			if (helicopter != null)
				text.text = (helicopter.CurWeapon.AmmoToSpendTilCooldown - helicopter.CurWeapon.CurAmmoSpent).ToString();
			else
				text.text = string.Empty;
		}
		else if (VehicleDetector.instance != null)
		{
			WeaponScript weapon = VehicleDetector.instance.GetComponentInChildren<WeaponManager>().SelectedWeapon;

			if (weapon != null)
				text.text = weapon.bulletsLeft.ToString();
		}
	}
}
