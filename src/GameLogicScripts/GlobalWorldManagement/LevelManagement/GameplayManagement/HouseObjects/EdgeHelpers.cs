/*
 * Extracts the outline of a mesh from its triangle index list through a chain of calls: GetEdges,
 * FindBoundary, SortEdges, MergeEdges. Each triangle yields three directed edges, and edges shared
 * by two triangles cancel out. The remaining boundary edges are then ordered head to tail, and
 * consecutive edges with the same direction are fused. Vertex indices are first mapped to the
 * lowest index with an identical position, so split copies of one corner compare equal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogicScripts.GlobalWorldManagement.LevelManagement.GameplayManagement.HouseObjects
{
    public static class EdgeHelpers
    {
        /// <summary>
        /// Directed edge between two vertex indices. TriangleIndex is the offset of the triangle's
        /// first entry in the index array, so the third triangle gets 6, not 2.
        /// </summary>
        public struct Edge
        {
            public int Start;
            public int End;
            public int TriangleIndex;

            public Edge(int start, int end, int triangleIndex)
            {
                Start = start;
                End = end;
                TriangleIndex = triangleIndex;
            }
        }

        /// <summary>
        /// The array length must be a multiple of three, or the i + 1 or i + 2 read throws. Edges
        /// keep the winding order, so a neighbouring triangle with the same winding holds the
        /// shared edge reversed.
        /// </summary>
        public static List<Edge> GetEdges(int[] meshTriangleIndexes, Vector3[] vertices)
        {
            var edges = new List<Edge>();

            for (int i = 0; i < meshTriangleIndexes.Length; i += 3)
            {
                var start = FindSameVerticesIndex(meshTriangleIndexes[i], vertices);
                var end = FindSameVerticesIndex(meshTriangleIndexes[i + 1], vertices);
                var end1 = FindSameVerticesIndex(meshTriangleIndexes[i + 2], vertices);

                edges.Add(new Edge(start, end, i));
                edges.Add(new Edge(end, end1, i));
                edges.Add(new Edge(end1, start, i));
            }

            return edges;
        }

        /// <summary>
        /// Works in place and returns the same list; only exact reversed pairs cancel. For
        /// triangles (0,1,2) and (2,1,3), the edges 1→2 and 2→1 go, leaving 0→1, 2→0, 1→3 and 3→2.
        /// </summary>
        public static List<Edge> FindBoundary(this List<Edge> edges)
        {
            for (int i = edges.Count - 1; i > 0; --i)
            {
                for (int j = i - 1; j >= 0; --j)
                {
                    if (edges[i].Start == edges[j].End && edges[i].End == edges[j].Start)
                    {
                        // Removing i before j keeps j valid because j < i. Entries between them
                        // shift down one, so with the loop's own decrement the next check lands on
                        // what was at i - 1.
                        edges.RemoveAt(i);
                        edges.RemoveAt(j);
                        --i;
                        break;
                    }
                }
            }

            return edges;
        }

        /// <summary>
        /// Greedy in-place chaining that swaps the first later edge starting at this edge's end
        /// into the next slot. For [0→1, 3→2, 2→0, 1→3], i = 0 pulls 1→3 forward and i = 1 pulls
        /// 3→2, giving 0→1, 1→3, 3→2, 2→0.
        /// </summary>
        public static List<Edge> SortEdges(this List<Edge> edges)
        {
            for (int i = 0; i < edges.Count - 2; ++i)
            {
                var edge = edges[i];

                for (int j = i + 1; j < edges.Count; ++j)
                {
                    var value = edges[j];
                    if (edge.End == value.Start)
                    {
                        if (j == i + 1)
                        {
                            break;
                        }

                        edges[j] = edges[i + 1];
                        edges[i + 1] = value;
                        break;
                    }
                }
            }

            return edges;
        }

        /// <summary>
        /// Returns a new list and expects edges already chained. Directions are compared with
        /// Unity's Vector3 ==, which tolerates tiny differences. For example, 0→1 and 1→2 both
        /// along +x become 0→2.
        /// </summary>
        public static List<Edge> MergeEdges(this List<Edge> edges, Vector3[] vertices)
        {
            var mergedEdges = new List<Edge>();

            for (int i = 0; i < edges.Count; ++i)
            {
                var currentEdge = edges[i];
                var currEdgeDir = vertices[currentEdge.End] - vertices[currentEdge.Start];

                if (i == edges.Count - 1)
                {
                    mergedEdges.Add(currentEdge);
                }
                else
                {
                    for (int j = i + 1; j < edges.Count; ++j)
                    {
                        var nextEdge = edges[j];
                        var nextEdgeDir = vertices[nextEdge.End] - vertices[nextEdge.Start];
                        
                        if (currentEdge.End == nextEdge.Start && currEdgeDir.normalized == nextEdgeDir.normalized)
                        {
                            currentEdge.End = nextEdge.End;
                            // Also skips the absorbed edge in the outer loop.
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    mergedEdges.Add(currentEdge);
                }
            }

            if (mergedEdges.Count > 1)
            {
                var lastEdge = mergedEdges[mergedEdges.Count - 1];
                var firstEdge = mergedEdges[0];

                // If the last edge runs straight into the first, it absorbs the first edge into
                // slot 0 and the last slot is dropped.
                if (lastEdge.End == firstEdge.Start)
                {
                    var lastEdgeDir = vertices[lastEdge.End] - vertices[lastEdge.Start];
                    var firstEdgeDir = vertices[firstEdge.End] - vertices[firstEdge.Start];
                    
                    if (lastEdgeDir.normalized == firstEdgeDir.normalized)
                    {
                        lastEdge.End = firstEdge.End;
                        mergedEdges[0] = lastEdge;
                        mergedEdges.RemoveAt(mergedEdges.Count - 1);
                    }
                }
            }

            return mergedEdges;
        }

        /// <summary>
        /// Linear scan with exact component equality. The vertex at currentIndex matches itself, so
        /// the result is never above currentIndex.
        /// </summary>
        private static int FindSameVerticesIndex(int currentIndex, Vector3[] vertices)
        {
            Vector3 vertexPosition = vertices[currentIndex];
            for (int i = 0; i < vertices.Length; ++i)
            {
                if (vertices[i].Equals(vertexPosition))
                {
                    return i;
                }
            }

            return currentIndex;
        }
    }
}
