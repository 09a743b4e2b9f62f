/*
 * Struct holding Area, Sizes, CumulativeSizes and BoundaryEdges. Copying it copies only the array
 * and list references, so the copies share those collections.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public struct SurfaceInfo
    {
        public float Area;
        public float[] Sizes;
        public float[] CumulativeSizes;
        public List<EdgeHelpers.Edge> BoundaryEdges;
    }
}
