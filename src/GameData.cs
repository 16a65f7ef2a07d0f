/*
 * Holds the game grid as two static integer maps: basedata for cell ownership and roaddata for
 * trails. Both are indexed [x, y], with playable cells from edge to edge+gwidth-1 (and
 * edge+gheight-1) inside a border of edge cells. Cells hold -1 for border, 0 for free and positive
 * player IDs. initGameData must run first: it fills both maps and pools one CBase sprite per cell,
 * which setBaseG and setBaseGFree move onto or off a cell. The other helpers read, test and write
 * cells with range checks, and keep GameManager scores in step with ownership.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Math = System.Math;


public class GDataType
{
	public static int edge = -1;
	public static int free =0;
	public static int data = 1;
}

public class GameData : UnityEngine.MonoBehaviour {

	//   word               name                     description
	//  edge is for innder and outerloop a outerside of the buffer, or empty data
	//  data is for there is a data
	//   0 is for free data 
	//  positive data is for BaseID, the data indicating whether there is a BaseID
	//  positive data also indicates whether there is a RoadID when a player go through BaseID
	
	
	
	/////////////// game base size ///////////////////////
	public static List<CBase> spBaseList = new List<CBase>();
	public static UnityEngine.Vector3 startPt = UnityEngine.Vector3.zero;
	public static float cellSize = 1;   
	public static int gwidth = 120 ; 
	public static int gheight = 120 ; 
	/// <summary>
	/// Border width in cells. IsBoderPos and CanMove read one cell past the playable area, so it
	/// must be at least 1.
	/// </summary>
	public static int edge = 2;
	/// <summary>
	/// Only the first 2*edge+gwidth by 2*edge+gheight entries are used here, which is 124 x 124
	/// with these sizes.
	/// </summary>
	public static int [,] basedata = new int[10000,10000];
	public static int [,] roaddata = new int[10000,10000];
	
	
	
	public static UnityEngine.Vector3 delpt = new UnityEngine.Vector3(0, 0, -1000);
	// The containers of the last built grid, destroyed when the grid is rebuilt.
	private static UnityEngine.GameObject baseSet, edges;
	
	private const int spaceFactorX = 5;
	private const int spaceFactorY = 5;
	
	/// <summary>
	/// Destroys any previous pool and containers, then creates one parked cell object per map
	/// entry, border included: 15376 with the current sizes.
	/// </summary>
	public static void initGameData()
	{
		while (spBaseList.Count > 0)
		{
            Object.Destroy(spBaseList[0].gameObject);
			spBaseList.RemoveAt(0);
		}
		Object.Destroy(baseSet);
		Object.Destroy(edges);
		
		//make BaseSet
		baseSet = new UnityEngine.GameObject();
		baseSet.name = "BaseSet";
		var baseCell = UnityEngine.Resources.Load("basecell") as UnityEngine.GameObject;
		
		for (int i = 0 ; i < (edge*2+gwidth) ; i++)
		for (int j = 0 ; j < (edge*2+gheight) ; j++)
		{
			basedata[i, j] = GDataType.edge;
			roaddata[i, j] = GDataType.edge;
			UnityEngine.GameObject cellobj = Instantiate(baseCell);
			cellobj.transform.position = getCellPt(i, j);
			cellobj.transform.parent = baseSet.transform;
 			cellobj.name = "Base"+i.ToString()+"_"+j.ToString();
			cellobj.transform.position = delpt;
			spBaseList.Add(cellobj.GetComponent<CBase>());
			
		}

		for (int i = 0 ; i < gwidth; i++)
		for (int j = 0 ; j < gheight; j++)
		{
			basedata[i+edge, j+edge] = GDataType.free;
			roaddata[i+edge, j+edge] = GDataType.free;
			setBaseGFree(i+edge, j+edge);
		}
		
		edges = new UnityEngine.GameObject();
		edges.name = "EdgeSet";
		// Only the ring one cell outside the playable area gets border sprites; the outer border
		// cells stay edge with no graphic. The pool index is y*(2*edge+gheight)+x, the same
		// formula setBaseG uses.
		int counterID = 0;
		// Side sprites: row y = edge-1 gets 0, row y = edge+gheight gets 4, column x = edge-1 gets
		// 2 and column x = edge+gwidth gets 6.
		for (int i = edge-1; i <= edge+gwidth; i++)
		{
			int j = edge-1;
			counterID = j*(edge*2+gheight) + i;
			spBaseList[counterID].transform.position = getCellPt(i, j);
			spBaseList[counterID].setEdgeSprite(0);
			spBaseList[counterID].transform.parent = edges.transform;
		}
		for (int i = edge-1; i <= edge+gwidth; i++)
		{
			int j = edge+gheight;
			counterID = j*(edge*2+gheight) + i;
			spBaseList[counterID].transform.position = getCellPt(i, j);
			spBaseList[counterID].setEdgeSprite(4);
			spBaseList[counterID].transform.parent = edges.transform;
		}
		for (int j = edge-1; j <= edge+gwidth; j++)
		{
			int i = edge-1;
			counterID = j*(edge*2+gheight) + i;
			spBaseList[counterID].transform.position = getCellPt(i, j);
			spBaseList[counterID].setEdgeSprite(2);
			spBaseList[counterID].transform.parent = edges.transform;
		}
		for (int j = edge-1; j <= edge+gwidth; j++)
		{
			int i = edge+gwidth;
			counterID = j*(edge*2+gheight) + i;
			spBaseList[counterID].transform.position = getCellPt(i, j);
			spBaseList[counterID].setEdgeSprite(6);
			spBaseList[counterID].transform.parent = edges.transform;
		}
		
		// The corners overwrite the side sprites: (edge-1, edge-1) gets 1, (edge-1, edge+gheight)
		// 3, (edge+gwidth, edge+gheight) 5 and (edge+gwidth, edge-1) 7.
		counterID = (edge-1)*(edge*2+gheight) + edge-1;
		spBaseList[counterID].setEdgeSprite(1);
		counterID = (edge+gheight)*(edge*2+gheight) + edge-1;
		spBaseList[counterID].setEdgeSprite(3);
		counterID = (edge+gheight)*(edge*2+gheight) + edge+gwidth;
		spBaseList[counterID].setEdgeSprite(5);
		counterID = (edge-1)*(edge*2+gheight) + edge+gwidth;
		spBaseList[counterID].setEdgeSprite(7);

		baseCell.transform.position = delpt;
	}
	
	/// <summary>
	/// Parks the cell's pooled sprite at delpt; out-of-range cells are ignored.
	/// </summary>
	public static void setBaseGFree(int x, int y)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return;
		int id = y*(edge*2+gheight) + x;
		if (id < 0 || id > spBaseList.Count - 1) return;
		spBaseList[id].transform.position = delpt;
	}
	
	/// <summary>
	/// Shows baseID's sprite at the cell centre. Only graphics change here; basedata is written by
	/// setBaseID.
	/// </summary>
	public static void setBaseG(int x, int y, int baseID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return;
		int id = y*(edge*2+gheight) + x;
		if (id < 0 || id > spBaseList.Count - 1) return;
		
		spBaseList[id].transform.position = getCellPt(x, y);
		spBaseList[id].setSprite(baseID);
	}
	
	
	
	/// <summary>
	/// With edge 2 and gwidth 120, 0 becomes 2 and 130 becomes 121.
	/// </summary>
	public static int ClampX(int dx)
	{
		if (dx < edge) return edge;
		if (dx > edge+gwidth-1) return edge+gwidth-1;
		return dx;
        
	}

	public static int ClampY(int dy)
	{
		if (dy < edge) return edge;
		if (dy > edge+gheight-1) return edge+gheight-1;
		return dy;
        
	}
	
	/// <summary>
	/// Frees the cell only if it holds this road ID, so another player's trail is left in place;
	/// non-positive IDs do nothing.
	/// </summary>
	public static void clearRoadID(int x, int y, int roadid)
	{

		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return;
		if (roadid <= GDataType.free) return;
		if (roaddata[x, y] == roadid) roaddata[x, y] = GDataType.free;
	}

	
	/// <summary>
	/// Requires every cell in the square rings k = 1 .. initBaszeSize/2 around the point to be a
	/// free base cell; the four loop pairs together cover each ring's whole perimeter. E.g. with
	/// initBaszeSize/2 = 2, the 5 x 5 square is tested except its centre, which is only
	/// range-checked. Off-grid cells count as not free.
	/// </summary>
	public static bool CanBeSpawned(int checkx, int checky)
	{
		if (checkx < edge || checky < edge || checkx > edge+gwidth-1 || checky > edge+gheight-1) return false;
		
		for (int k = 1; k <= Constants.initBaszeSize/2; k++)
		{
			for (int i = -k; i <0; i++)
				if (!IsBaseFree(checkx+i, checky-k)) return false;
			for (int i = 0; i <k; i++)
				if (!IsBaseFree(checkx+i, checky-k)) return false;
			
			for (int i = -k; i < 0; i++)
				if (!IsBaseFree(checkx-k, checky+i)) return false;
			for (int i = 0; i < k; i++)
				if (!IsBaseFree(checkx-k, checky+i)) return false;
			
			for (int i = -k; i < 0; i++)
				if (!IsBaseFree(checkx+i, checky+k)) return false;
			for (int i = 0; i <= k; i++)
				if (!IsBaseFree(checkx+i, checky+k)) return false;
			
			for (int i = -k; i < 0; i++)
				if (!IsBaseFree(checkx+k, checky+i)) return false;
			for (int i = 0; i < k; i++)
				if (!IsBaseFree(checkx+k, checky+i)) return false;
		}
		return true;
		
	}
	
	
	/// <summary>
	/// Tests a lattice of candidates spaced initBaszeSize*5 cells apart, starting one step past
	/// edge and stopping once a coordinate exceeds gwidth (or gheight) minus a step. It returns a
	/// random passing candidate, or (-1, -1) if none pass. E.g. edge 2, width 120 and step 15 give
	/// x = 17, 32, 47, 62, 77, 92.
	/// </summary>
	public static GPos getSpawnPos()
	{
		
		List<GPos> posList = new List<GPos>();
		int counterX = edge; int counterY = edge;
		GPos destPos = new GPos(-1, -1);
		
		for (int i = 0 ; i < gwidth; i++)
		{
			counterX += Constants.initBaszeSize*spaceFactorX;
			if (counterX > gwidth-Constants.initBaszeSize*spaceFactorX) break;
			counterY = edge;
			for (int j = 0 ; j < gheight; j++)
			{
				counterY += Constants.initBaszeSize*spaceFactorY;
				if (counterY > gheight-Constants.initBaszeSize*spaceFactorY) break;
				if(CanBeSpawned(counterX, counterY))
				{
					posList.Add(new GPos(counterX, counterY));
				}
			}
		}
		
		if(posList.Count > 0)
		{
			return posList[UnityEngine.Random.Range(0, posList.Count)];
		}
		return destPos;
	}

	/// <summary>
	/// Cell centre in world space; with cellSize 1, cell (3, 4) maps to (3.5, 4.5, 0).
	/// </summary>
	public static UnityEngine.Vector3 getCellPt(int x, int y)
	{
		UnityEngine.Vector3 vec = UnityEngine.Vector3.zero;
		vec.x = x*cellSize + cellSize*0.5f;
		vec.y = y*cellSize + cellSize*0.5f;
		vec.z = 0;
		return vec;
	}
	
	

	/// <summary>
	/// Shoelace formula, with the last vertex wrapping back to the first; null or fewer than three
	/// points give 0. E.g. the square (0,0), (2,0), (2,2), (0,2) sums 0+4+4+0 = 8, halved to 4. The
	/// absolute value makes winding order irrelevant.
	/// </summary>
	public static float areaOfPoly(List<GPos> listPos)
	{
		float area = 0.0f;
		if (listPos == null) return area;
		if (listPos.Count < 3) return area;

		for (int i = 0; i < listPos.Count; i++ )
		{
			if (i != listPos.Count - 1)
			{
				float tmp1 = listPos[i].x*listPos[i+1].y;
				float tmp2 = listPos[i+1].x*listPos[i].y;
				area += (tmp1 - tmp2);
			}
			else
			{
				float tmp3 = listPos[i].x*listPos[0].y;
				float tmp4 = listPos[0].x*listPos[i].y;
				area += (tmp3 - tmp4);
			}
		}
		area *= 0.5f;
		return UnityEngine.Mathf.Abs(area);
	}
	
	/// <summary>
	/// There is no range check here, so x and y must lie inside the arrays; any negative value
	/// counts as edge.
	/// </summary>
	public static bool IsEdge(int x, int y)
	{
		if (basedata[x, y] == GDataType.edge || basedata[x, y] < GDataType.free) return true;
		return false;
	}

	/// <summary>
	/// True when the cell belongs to baseID and any of its eight neighbours does not, which means
	/// it lies on the base's outline.
	/// </summary>
	public static bool IsBoderPos(int x, int y, int baseID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;
		if (basedata[x, y] != baseID) return false;
		if (basedata[x, y-1] != baseID) return true;
		if (basedata[x-1, y-1] != baseID) return true;
		if (basedata[x-1, y] != baseID) return true;
		if (basedata[x-1, y+1] != baseID) return true;
		if (basedata[x, y+1] != baseID) return true;
		if (basedata[x+1, y+1] != baseID) return true;
		if (basedata[x+1, y] != baseID) return true;
		if (basedata[x+1, y-1] != baseID) return true;
		
		
		
		return false;
	}
	
	public static GPos getDelta(int direction)
	{
		GPos delpos = new GPos();
		if (direction == MoveD.down) delpos.y = -1;
		else if (direction == MoveD.up) delpos.y = 1;
		else if (direction == MoveD.left) delpos.x = -1;
		else if (direction == MoveD.right) delpos.x = 1;
		else delpos.y = -1;
		return delpos;
	}
	
	/// <summary>
	/// True when the in-range cell holds a non-free road ID other than roadID; a free or edge
	/// roadID gives false.
	/// </summary>
	public static bool IsAnotherRoad(int x, int y, int roadID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;
		if (roadID == GDataType.free || roadID == GDataType.edge) return false;
		if (roaddata[x, y] == GDataType.free || roadID == GDataType.edge) return false;
		if (roaddata[x, y] != roadID) return true;
		return false;
	}
	
	// if road is free
	public static bool IsRoadFree(int x, int y)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;
		
		if (roaddata[x, y] == GDataType.free) return true;
		return false;
	}

	// if base is free
	public static bool IsBaseFree(int x, int y)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;
		
		if (basedata[x, y] == GDataType.free) return true;
		return false;
	}

	public static bool IsBase(int x, int y, int baseID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;
		if (baseID == GDataType.free || baseID == GDataType.edge) return false;
		if (baseID == basedata[x, y]) return true;
		return false;
	}

	public static bool IsRoad(int x, int y, int roadID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;
		if (roadID == GDataType.free || roadID == GDataType.edge) return false;
		if (roadID == roaddata[x, y]) return true;
		return false;
	}
	
	/// <summary>
	/// Calls decreaseScore for a previous positive owner and addScore for the new one, then shows
	/// the sprite. Rewriting the same owner returns early, so scores are not counted twice.
	/// </summary>
	public static void setBaseID(int x, int y, int baseID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return;
		if (baseID == GDataType.free || baseID == GDataType.edge) return;
		if (basedata[x, y] == baseID) return;
		
		if ( basedata[x, y] > GDataType.free)
		{
			GameManager.instance.decreaseScore(basedata[x, y]);
		}
		
		basedata[x, y] = baseID;
		setBaseG(x, y, baseID);
		
		GameManager.instance.addScore(baseID);	
	}

	public static void setRoadID(int x, int y, int roadID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return;
		if (roadID == GDataType.free || roadID == GDataType.edge) return;
		roaddata[x, y] = roadID;
	}
	
	/// <summary>
	/// Out-of-range reads return edge, so anything beyond the grid reads as border.
	/// </summary>
	public static int getBaseID(int x, int y)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return GDataType.edge;
		return basedata[x, y];
	}
	
	public static int getRoadID(int x, int y)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return GDataType.edge;
		return roaddata[x, y];
	}

	/// <summary>
	/// Frees the cell only if playerID owns it, lowering that score and parking the sprite; player
	/// IDs double as base IDs here.
	/// </summary>
	public static void ClearBaseID(int x, int y, int playerID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return;
		if (playerID == GDataType.free || playerID <= GDataType.free) return;
		
		if (basedata[x, y] == playerID)
		{
			basedata[x, y] = GDataType.free;
			GameManager.instance.decreaseScore(playerID);
			setBaseGFree(x, y);
		}
	}

	public static void removeRoadAll(int playerID)
	{
		for (int i = edge; i < gwidth+edge; i++)
		for (int j = edge; j < gheight+edge; j++)
		{
			if (roaddata[i, j] == playerID) 
			{
				roaddata[i, j] = GDataType.free;
			}
		}
	}

	/// <summary>
	/// Fails for off-grid positions and for border targets. After that, a free roadID always
	/// passes; otherwise only a step onto this same road ID fails. E.g. at (10,10), moving left
	/// with roadID 3 fails when roaddata[9,10] is 3, but passes if it is 0 or 4.
	/// </summary>
	public static bool CanMove(int x, int y, int direction, int roadID)
	{
		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return false;

		int dellx = 0; int delly = 0;
		if (direction == MoveD.down) delly = -1;
		else if (direction == MoveD.up) delly = 1;
		else if (direction == MoveD.left) dellx = -1;
		else if (direction == MoveD.right) dellx = 1;
		else delly = -1;
		
		if (IsEdge(x+dellx,y+delly)) return false;
		
		if (roadID == GDataType.free) return true;
		
		int nextRoadID = getRoadID(x+dellx,y+delly);
				
		if (nextRoadID == GDataType.free)
		{
			return true;
		}
		else
		{
			if (nextRoadID == roadID) return false;
		}
		
		return true;
	}
	
	public static int CheckForwad(int x, int y, int baseID, int direction, int depth)
	{

		if (x < edge || y < edge || x > edge+gwidth-1 || y > edge+gheight-1) return 0;

		int dellx = 0; int delly = 0;
		if (direction == MoveD.down) delly = -1;
		else if (direction == MoveD.up) delly = 1;
		else if (direction == MoveD.left) dellx = -1;
		else if (direction == MoveD.right) delly = 1;
		else delly = -1;	

		for (int i = 0 ; i < depth; i++)
		{
			if (getBaseID(x+dellx, y+delly) != baseID)
			{
				
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// point is inside of Polygon
	/// </summary>
	public static bool IsInPoly(int x, int y, List<GPos> posList)
	{
		int j = posList.Count - 1;
		bool state = false;
		for (int i = 0; i < posList.Count; j = i++)
		{
			if ((((posList[i].y <= y) && (y < posList[j].y)) ||
				((posList[j].y <= y) && (y < posList[i].y))) &&
				(x < (float)(posList[j].x - posList[i].x) * (y - posList[i].y) / (posList[j].y - posList[i].y) + posList[i].x))
			state = !state;
		}
		return state;
	}
	
}
