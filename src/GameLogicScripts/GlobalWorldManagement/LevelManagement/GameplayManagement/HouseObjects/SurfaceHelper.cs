/*
 * Measures each triangle of a mesh, keeps running area totals, and finds the mesh's outer edges,
 * packing the results into a SurfaceInfo.
 */
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public class SurfaceHelper
    {
        /// <summary>
        /// CumulativeSizes holds running totals of triangle areas: areas 2, 3 and 1 give 2, 5 and
        /// 6, and Area is the last total, 6. An empty mesh gives zero area and empty arrays.
        /// </summary>
        public static SurfaceInfo GetSurfaceInfo(MeshFilter meshFilter)
        {

            SurfaceInfo surfaceInfo = new SurfaceInfo();

            var mesh = meshFilter.sharedMesh;
            var trisSizes = GetTriSizes(mesh.triangles, mesh.vertices);
            var cumulativeTriSizes = new float[trisSizes.Length];
            var sum = 0f;
            for (int i = 0, l = trisSizes.Length; i < l; i++)
            {
                sum += trisSizes[i];
                cumulativeTriSizes[i] = sum;
            }

            surfaceInfo.Area = sum;
            surfaceInfo.Sizes = trisSizes;
            surfaceInfo.CumulativeSizes = cumulativeTriSizes;
            // Boundary edges come from four EdgeHelpers passes applied in order: collect the
            // edges, keep the boundary ones, sort them, then merge them using the vertex
            // positions.
            surfaceInfo.BoundaryEdges = EdgeHelpers.MergeEdges(EdgeHelpers.SortEdges(
                EdgeHelpers.FindBoundary(EdgeHelpers.GetEdges(mesh.triangles, mesh.vertices))),
                mesh.vertices);

            return surfaceInfo;
        }

        static float[] GetTriSizes(int[] tris, Vector3[] verts)
        {
            int triCount = tris.Length / 3;
            var sizes = new float[triCount];

            for (int i = 0; i < triCount; i++)
            {
                // A triangle's area is half the length of the cross product of two edge vectors
                // from its first vertex, so legs of 2 and 3 at a right angle give 0.5 * 6 = 3.
                // Leftover indices beyond a multiple of 3 are dropped by the integer division.
                sizes[i] = 0.5f * Vector3.Cross(verts[tris[i * 3 + 1]] - verts[tris[i * 3]], verts[tris[i * 3 + 2]] - verts[tris[i * 3]]).magnitude;
            }

            return sizes;
        }
    }
}
