/*
 * Contract for a box region that exposes its Bounds and two point queries. Each query returns a
 * bool and writes the point to an out parameter, and radius defaults to 1.
 */
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.NavMeshComponents
{
    public interface INavMeshBox
    {
        Bounds GetBounds();
        bool GetPointInside(out Vector3 targetPosition);
        bool GetPointOnNavMesh(Vector3 fromPosition, out Vector3 foundedPositoin, float radius = 1);
    }
}
