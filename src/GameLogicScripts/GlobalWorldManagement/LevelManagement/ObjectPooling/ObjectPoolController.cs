/*
 * Keeps inactive IPoolObject instances in per-key lists under one root GameObject so they can be
 * reused. Push stores an object, optionally reparents it, notifies it and deactivates it. Pop
 * takes the most recently pushed object for the key, notifies it and reactivates it, or returns
 * null if none is pooled. ClearAll destroys the root's children and empties every list.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.ObjectPooling
{
    public class ObjectPoolController
    {
        private GameObject _poolRoot;

        private readonly Dictionary<string, List<IPoolObject>> _pool = new Dictionary<string, List<IPoolObject>>();

        public ObjectPoolController()
        {
            _poolRoot = AssetResourcesManager.CreateEmptyGameObject("ObjectsPoolRoot", null);
        }

        public void Push(string key, IPoolObject obj, bool changeTransformParent = true)
        {
            if (!_pool.ContainsKey(key))
            {
                _pool.Add(key, new List<IPoolObject>());
            }

            // There is no duplicate check, so an object pushed twice is stored twice.
            _pool[key].Add(obj);
            
            // If changeTransformParent is false, the object keeps its current parent. ClearAll
            // then drops its entry without destroying it, because only the root's children are
            // destroyed.
            if(changeTransformParent)
                obj.GetCachedTransform().SetParent(_poolRoot.transform);

            obj.OnObjectPulled();

            obj.GetCachedTransform().gameObject.SetActive(false);
        }

        public IPoolObject Pop(string key)
        {
            if (_pool.ContainsKey(key))
            {
                List<IPoolObject> poolBunch = _pool[key];
        
                if (poolBunch != null && poolBunch.Count > 0)
                {
                    // Objects come out last-in first-out, and removing from the end avoids
                    // shifting the list.
                    var obj = poolBunch[poolBunch.Count - 1];
                    poolBunch.RemoveAt(poolBunch.Count - 1);
                    obj.OnObjectGetFromPull();
                    obj.GetCachedTransform().gameObject.SetActive(true);

                    return obj;
                }
            }

            // Null comes back both for an unknown key and for an emptied list.
            return null;
        }

        public void ClearAll()
        {
            if (_poolRoot != null)
            {
                Transform poolTransform = _poolRoot.transform;
                for (int i = poolTransform.childCount - 1; i >= 0; i--)
                {
                    GameObject.Destroy(poolTransform.GetChild(i).gameObject);
                }
            }

            // The lists are cleared even if the root is gone, so no entry outlives ClearAll.
            _pool.Clear();
        }
    }
}
