/*
 * Each frame, casts a ray forward from the object. If it hits a collider carrying SpawnProtection,
 * that collider becomes a trigger when its Team equals this vehicle's or helicopter's teamName,
 * and solid otherwise. Only the collider straight ahead changes, and it keeps its last setting
 * after the ray moves away.
 */
using UnityEngine;
using UnityEngine.UI;
public class VehicleCollisionLayerControl : MonoBehaviour {
  void Update()
    {
       
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            VehicleBehaviour behaviour = GetComponent<VehicleBehaviour>();
            HelicopterBehaviour heliBehaviour = GetComponent<HelicopterBehaviour>();
            if (hit.collider.GetComponent<SpawnProtection>() == null)
            {
                return;
            }


           
            if (behaviour!=null)
            {
                if (hit.collider.GetComponent<SpawnProtection>().Team == behaviour.teamName)
                {
                    hit.collider.isTrigger = true;
                }
                else
                {
                    hit.collider.isTrigger = false;
                }
            }

            // When both behaviours are present, the helicopter check runs last and decides the
            // result.
            if (heliBehaviour != null)
            {
                if (hit.collider.GetComponent<SpawnProtection>().Team == heliBehaviour.teamName)
                {
                    hit.collider.isTrigger = true;
                }
                else
                {
                    hit.collider.isTrigger = false;
                }
            }
        }
	}
}
