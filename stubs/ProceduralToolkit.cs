// Stand-in for ProceduralToolkit (not served by any registry): MeshDraft.Cylinder and ToMesh, and
// List.PopRandom, as the game calls them.
using System.Collections.Generic;
using UnityEngine;

namespace ProceduralToolkit
{
    public class MeshDraft
    {
        public readonly List<Vector3> vertices = new List<Vector3>();
        public readonly List<int> triangles = new List<int>();

        /// <summary>The open side of a cylinder standing on y = 0: a bottom and a top vertex per
        /// segment edge (the seam repeated when UVs are wanted), two triangles per segment.</summary>
        public static MeshDraft Cylinder(float radius, int segments, float height, bool generateUV = true)
        {
            var draft = new MeshDraft();
            var edges = generateUV ? segments + 1 : segments;
            for (var i = 0; i < edges; i++)
            {
                var angle = 2 * Mathf.PI * i / segments;
                var point = new Vector3(radius * (float)System.Math.Cos(angle), 0, radius * (float)System.Math.Sin(angle));
                draft.vertices.Add(point);
                draft.vertices.Add(point + Vector3.up * height);
            }

            for (var i = 0; i < segments; i++)
            {
                int bottom = 2 * i, top = bottom + 1, nextBottom = 2 * ((i + 1) % edges), nextTop = nextBottom + 1;
                draft.triangles.AddRange(new[] { bottom, top, nextTop, bottom, nextTop, nextBottom });
            }

            return draft;
        }

        public Mesh ToMesh() => new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
    }

    public static class RandomE
    {
        /// <summary>Removes a random item from the list and returns it.</summary>
        public static T PopRandom<T>(this List<T> list)
        {
            var index = Random.Range(0, list.Count);
            var item = list[index];
            list.RemoveAt(index);
            return item;
        }
    }
}
