using UnityEngine;
using System.Collections;

/*
 * Workaround for the issue outlined in this post:
 * http://forum.unity3d.com/threads/not-getting-callback-onparticlecollision.182891/#post-1281037
 * 
 * If particles collide with a mesh collider on the first frame of their existence,
 * then the OnParticleCollision callback will fail.
 * 
 * Spawn a particle system, disable its emission, wait a frame, and then enable its emission.
 * This guarantees that the particles will exist for at least a full frame before colliding
 * with anything, thus fixing this issue.
*/

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    private ParticleSystem[] systems;

    void Awake()
    {
        // Includes particle systems on this object and all its children.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = false;
        }

        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        // Waiting one frame lets particles exist a full frame before colliding, as the note above
        // explains.
        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            // Play(true) also restarts the child systems.
            ps.Play(true);
        }
    }
}
