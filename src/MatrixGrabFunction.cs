/*
 * Picks random positions on an int grid where shapes fit. A negative cell is empty. A shape cell
 * of zero or more is solid and needs an empty grid cell under it. Each shape is checked only
 * against Matrix as given, because the positions chosen for earlier shapes are not written into
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MatrixGrabFunction
{
    public static Vector2Int[] Grab(int[][] Matrix, int[][][] Arrays)
    {
        Vector2Int[] vector2Ints = new Vector2Int[Arrays.Length];
        for (int i = 0; i < vector2Ints.Length; i++)
        {
            vector2Ints[i] = GetRandomPosition(Matrix, Arrays[i]);
        }
        return vector2Ints;
    }

    /// <summary>
    /// Tries the empty cells in random order, removing each one after it is tried, so none is tried
    /// twice. Returns (-1,-1) when no origin fits, including when the grid has no empty cell.
    /// </summary>
    public static Vector2Int GetRandomPosition(int[][] Matrix, int[][] Array)
    {
        List<Vector2Int> available = GetAvailableIndex(Matrix);
        while(available.Count> 0)
        {
            int index = Random.Range(0, available.Count);
            Vector2Int vector2Int = available[index];
            available.RemoveAt(index);
            if(isAvailable(Matrix, Array, vector2Int))
            {
                return vector2Int;
            }
        }
        return new Vector2Int(-1, -1);
    }

    /// <summary>
    /// Index.x is the column offset and Index.y is the row offset. The width is taken from row 0.
    /// Take shape rows [0,-1],[0,0] at origin (2,1) on a 3×3 grid. Cell (3,1) falls outside the
    /// grid but is empty in the shape, so it is allowed. Cell (3,2) falls outside and is solid, so
    /// the position is rejected.
    /// </summary>
    private static bool isAvailable(int[][] Matrix, int[][] Array, Vector2Int Index)
    {
        for (int y = 0; y < Array.Length; y++)
        {
            for (int x = 0; x < Array[y].Length; x++)
            {
                Vector2Int position = new Vector2Int(x + Index.x, y + Index.y);
                if(position.x >= Matrix[0].Length || position.y >= Matrix.Length)
                {
                    if(Array[y][x] >= 0)
                    {
                        return false;
                    }
                    continue;
                }
                if(Array[y][x] >= 0 && Matrix[position.y][position.x] >= 0)
                {
                    return false;
                }
            }
        }
        return true;
    }



    /// <summary>
    /// Only empty (negative) cells are tried as origins.
    /// </summary>
    private static List<Vector2Int> GetAvailableIndex(int[][] Matrix)
    {
        List<Vector2Int> vector2IntList = new List<Vector2Int>();
        for (int y = 0; y < Matrix.Length; y++)
        {
            for (int x = 0; x < Matrix[y].Length; x++)
            {
                if(Matrix[y][x] < 0)
                {
                    vector2IntList.Add(new Vector2Int(x,y));
                }
            }
        }
        return vector2IntList;
    }
}
