/*
 * On click, casts the mouse ray against this object's own collider and places a particle from demo
 * at the hit point.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour {
    public WFX_Demo demo;

    void OnMouseDown()
    {
        RaycastHit hit = new RaycastHit();
        if (GetComponent<Collider>().Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999))
        {
            GameObject go = demo.spawnParticle();
            go.transform.position = hit.point;
            // Turns local forward onto the hit normal so the effect faces out of the surface.
            go.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        }
    }
}
