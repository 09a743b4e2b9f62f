/*
 * Serializable float range whose GetRandomValue draws from UnityEngine.Random.Range between
 * rangeStart and rangeEnd, with both ends inclusive for floats.
 */
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions
{
    [System.Serializable]
    public class MinMaxRange
    {
        public float rangeStart;
        public float rangeEnd;

        public float GetRandomValue()
        {
            return Random.Range(rangeStart, rangeEnd);
        }
    }
}
