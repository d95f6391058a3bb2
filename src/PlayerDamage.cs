/*
 * Health for a networked player. TotalDamage broadcasts ApplyDamage to every copy, and each copy
 * subtracts the damage and handles death only once. On death, the attacker's client adds a kill
 * and experience. The owner's client adds a death, leaves any vehicle, destroys the player and
 * shows screen 1.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PlayerDamage : Photon.MonoBehaviour
{
	public float health = 100;
	bool dead;

	public void TotalDamage(float damage, PhotonPlayer attacker = null)
	{
		photonView.RPC("ApplyDamage", PhotonTargets.All, damage, attacker);
	}

	[PunRPC]
	public void ApplyDamage(float damage, PhotonPlayer attacker)
	{
		if (dead)
			return;

		health -= damage;
		if (health > 0)
			return;

		dead = true;
		// The !photonView.isMine test means killing your own player gives no kill credit.
		if (attacker == PhotonNetwork.player && !photonView.isMine)
		{
			Hashtable hash = new Hashtable();
			hash.Add("Kills", (int)PhotonNetwork.player.customProperties["Kills"] + 1);
			Authentication.instance.MyAccount.kills += 1;
			PhotonNetwork.player.SetCustomProperties(hash);
			GameResources.instance.GetExp(GameResources.instance.ExpForKill);
		}
		if (photonView.isMine)
		{
			Hashtable hash = new Hashtable();
			hash.Add("Deaths", (int)PhotonNetwork.player.customProperties["Deaths"] + 1);
			Authentication.instance.MyAccount.deaths += 1;
			PhotonNetwork.player.SetCustomProperties(hash);
			if (VehicleDetector.instance.CurrentVehicle)
				VehicleDetector.instance.CurrentVehicle.SendMessage("ExitVehicle");
			PhotonNetwork.Destroy(gameObject);
			IngameInterface.instance.FeedScoreboard();
			IngameInterface.instance.SetScreen(1);
		}
	}
}
