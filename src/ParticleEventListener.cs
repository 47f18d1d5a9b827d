using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleEventListener : MonoBehaviour
{
    public event Action<ParticleCollisionEvent> onParticleCollision = (x) => {};

    List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();

    /// <summary>
    /// Raised once for each collision event of this object's ParticleSystem with the other object.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        GetComponent<ParticleSystem>().GetCollisionEvents(other, collisionEvents);
        foreach (var evt in collisionEvents)
        {
            onParticleCollision(evt);
        }
    }
}
