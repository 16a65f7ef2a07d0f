/*
 * Shared grid value types: direction codes compared by value across the movement code, an integer
 * cell position with equality, adjacency and distance helpers, and per-AI state holding a path of
 * cells.
 */
using System;
using System.Collections.Generic;
using Math = System.Math;

public class MoveD  {
	public static int up = 1;
	public static int left = 2;
	public static int right = 3;
	public static int down = 0;
}

public struct GPos {
	public int x;
	public int y;
	public GPos (int px, int py) {
		x=px;
		y=py;
	}
	
	public static bool equal(GPos pos1, GPos pos2) {
		if (pos1.x==pos2.x && pos1.y== pos2.y)
			return true;
		return false;
	}
	
	/// <summary>
	/// True for the same cell or for any of its eight neighbours, diagonals included.
	/// </summary>
	public static bool IsConnected(GPos pos1, GPos pos2) {
		if( Math.Abs(pos1.x-pos2.x)<=1 && Math.Abs(pos1.y-pos2.y)<=1 )
			return true;
		return false;
	}
	
	public static GPos zero() {
		return new GPos(){x=0,y=0};
	}
	
	/// <summary>
	/// Straight-line distance; e.g. (0,0) to (3,4) gives 5.
	/// </summary>
	public static float Distance(GPos pos1, GPos pos2)
	{
		float sqrdis=(pos1.x-pos2.x)*(pos1.x-pos2.x)+(pos1.y-pos2.y)*(pos1.y-pos2.y);
		return UnityEngine.Mathf.Sqrt(sqrdis);
	}
	
	public static float Distance(int x1, int y1, int x2, int y2)
	{
		float sqrdis=(x1-x2)*(x1-x2)+(y1-y2)*(y1-y2);
		return UnityEngine.Mathf.Sqrt(sqrdis);
	}
	
	public void Reset(int px = 0, int py = 0) {
		x=px; y=py;
	}
}

public class AILogic
{
    public int aiState;
    public List<GPos> aiPath = new List<GPos>();
}
