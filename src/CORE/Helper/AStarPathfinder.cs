/*
 * Shortest path on a grid by A*. mask[x, y] is 0 for a free cell; any other value blocks it. The
 * path runs from start to target, both included, in steps of one cell (diagonal steps only when
 * allowed, and never between two blocked cells). No path, or a cell outside the grid, gives an
 * empty list; start equal to target gives just that cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CORE.Helper
{
    public static class AStarPathfinder
    {
        public static List<Vector3Int> Find(int[,] mask, Vector3Int start, Vector3Int target, bool allowDiagonal)
        {
            var path = new List<Vector3Int>();
            if (!isFree(mask, start) || !isFree(mask, target))
            {
                return path;
            }

            var steps = new List<Vector3Int>(Directions.Orthogonal);
            if (allowDiagonal)
            {
                steps.AddRange(Directions.Diagonal);
            }

            var cameFrom = new Dictionary<Vector3Int, Vector3Int>();
            var cost = new Dictionary<Vector3Int, int> { { start, 0 } };
            var open = new PriorityQueue<Vector3Int, int>();
            open.Enqueue(start, heuristic(start, target, allowDiagonal));

            while (open.TryDequeue(out var cell, out var priority))
            {
                if (cell == target)
                {
                    for (var c = target; c != start; c = cameFrom[c])
                    {
                        path.Add(c);
                    }
                    path.Add(start);
                    path.Reverse();
                    return path;
                }
                if (priority > cost[cell] + heuristic(cell, target, allowDiagonal))
                {
                    continue;
                }
                foreach (var step in steps)
                {
                    var next = cell + step;
                    if (!isFree(mask, next) || (step.x != 0 && step.y != 0
                        && !isFree(mask, cell + new Vector3Int(step.x, 0, 0)) && !isFree(mask, cell + new Vector3Int(0, step.y, 0))))
                    {
                        continue;
                    }
                    var nextCost = cost[cell] + 1;
                    if (cost.TryGetValue(next, out var known) && known <= nextCost)
                    {
                        continue;
                    }
                    cost[next] = nextCost;
                    cameFrom[next] = cell;
                    open.Enqueue(next, nextCost + heuristic(next, target, allowDiagonal));
                }
            }
            return path;
        }

        private static bool isFree(int[,] mask, Vector3Int cell)
        {
            return cell.x >= 0 && cell.y >= 0 && cell.x < mask.GetLength(0) && cell.y < mask.GetLength(1) && mask[cell.x, cell.y] == 0;
        }

        private static int heuristic(Vector3Int a, Vector3Int b, bool allowDiagonal)
        {
            var dx = Mathf.Abs(a.x - b.x);
            var dy = Mathf.Abs(a.y - b.y);
            return allowDiagonal ? Mathf.Max(dx, dy) : dx + dy;
        }
    }
}
