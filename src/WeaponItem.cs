/*
 * Marks a pickup trigger: when a collider whose root is tagged Player enters, the item offers
 * itself to that root's WeaponPickUp, and on exit withdraws the offer.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {


    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            WeaponPickUp pickUp = other.transform.root.GetComponent<WeaponPickUp>();
            pickUp.AssignWeapon(this.gameObject); 

        }
      
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            WeaponPickUp pickUp = other.transform.root.GetComponent<WeaponPickUp>();
                 // Clears only if the pickup still points at this item, so leaving one item
                 // doesn't erase a newer one entered meanwhile.
                 if (pickUp.WeaponToPick == this.gameObject)
                 {
                     pickUp.WeaponToPick = null;
                 }
        }
    }
}
