/*
 * On contact, deals 10000 damage to a player and to a vehicle; an object carrying both components
 * takes both hits.
 */
using UnityEngine;

public class KillPlayerIfTouch : MonoBehaviour
{
  public void OnCollisionEnter(Collision c)
  {
    if(c.gameObject.GetComponent<PlayerNetworkController>() != null)
    {
      c.gameObject.GetComponent<PlayerDamage>().TotalDamage(10000);
    }
    if(c.gameObject.GetComponent<VehicleDamage>() != null)
    {
      c.gameObject.GetComponent<VehicleDamage>().ApplyDamage(10000);
    }
  }
}
