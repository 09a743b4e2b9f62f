/*
 * Contract for a pooled object: two notification callbacks and a getter that returns a Transform.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling
{
    public interface IPoolObject
    {
        void OnObjectPulled();
        void OnObjectGetFromPull();
        Transform GetCachedTransform();
    }
}
