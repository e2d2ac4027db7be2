/*
 * The four unit steps on a grid: up, right, down, left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CORE.Helper
{
    public static class Directions
    {
        public static readonly List<Vector3Int> Orthogonal = new List<Vector3Int>
        {
            Vector3Int.up, Vector3Int.right, Vector3Int.down, Vector3Int.left
        };

        public static readonly List<Vector3Int> Diagonal = new List<Vector3Int>
        {
            new Vector3Int(1, 1, 0), new Vector3Int(1, -1, 0), new Vector3Int(-1, -1, 0), new Vector3Int(-1, 1, 0)
        };
    }
}
