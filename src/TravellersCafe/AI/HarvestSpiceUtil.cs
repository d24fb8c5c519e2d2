/*
 * Hex grid math on odd-row offset coordinates: each operation converts to cube coordinates (x, y,
 * z summing to zero), translates or rotates there, and converts back.
 */
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public static class HarvestSpiceUtil
	{
		public static Vector2Int TranslateGrid(int x, int y, int displaceX, int displaceY)
		{
			Vector3Int cube = OddOffsetToCube(x, y);
			Vector3Int displaceCube = OddOffsetToCube(displaceX, displaceY);
			Vector3Int translated = cube + displaceCube;
			return CubeToOddOffset(translated.x, translated.y, translated.z);
		}

		public static Vector2Int RotateGrid(int x, int y, int r60Times)
		{
			Vector3Int cube = OddOffsetToCube(x, y);
			int cubeX = cube.x;
			int cubeY = cube.y;
			int cubeZ = cube.z;
			// Each pass turns 60 degrees by cycling and negating the cube axes, e.g. (1,0,-1)
			// becomes (0,1,-1); a zero or negative count leaves the cell unchanged.
			for (int i = 0; i < r60Times; i++)
			{
				// rotate by 60 degrees
				int prevX = cubeX;
				cubeX = -cubeY;
				cubeY = -cubeZ;
				cubeZ = -prevX;
			}

			return CubeToOddOffset(cubeX, cubeY, cubeZ);
		}

		private static Vector3Int OddOffsetToCube(int col, int row)
		{
			// Odd rows are shifted half a column, e.g. column 2, row 3 gives x = 2 - (3 - 1) / 2 =
			// 1.
			int cubeX = col - (row - (row & 1)) / 2;
			int cubeY = row;
			return new Vector3Int(cubeX, cubeY, -cubeX - cubeY);
		}

		private static Vector2Int CubeToOddOffset(int q, int r, int s)
		{
			int col = q + (r - (r & 1)) / 2;
			int row = r;
			return new Vector2Int(col, row);
		}
	}
}
