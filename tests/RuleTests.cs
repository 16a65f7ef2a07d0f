/*
 * Covers polygon geometry, move blocking, cell ownership and scoring, spawn failure, boost cost,
 * phone input, rival AI states and the debug panel. Each test starts from Fresh or Round in Play,
 * which resets the engine loop, seeds the random generator with 7 and uses a new prefs file, so
 * exact scores and positions repeat between runs. Tests then either drive the game through Do,
 * which fails on any command result or engine error, or call GameData and CPlayer directly and
 * read private fields by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void PolygonAreaAndInsideTest()
	{
		// A 2 by 2 square has area 4; reversing the point order must give the same positive area.
		List<GPos> square = new List<GPos> { new GPos(0, 0), new GPos(2, 0), new GPos(2, 2), new GPos(0, 2) };
		Assert.Equal(4, GameData.areaOfPoly(square));
		square.Reverse();
		Assert.Equal(4, GameData.areaOfPoly(square));
		// Two points enclose nothing, and a null list yields 0 instead of throwing.
		Assert.Equal(0, GameData.areaOfPoly(square.GetRange(0, 2)));
		Assert.Equal(0, GameData.areaOfPoly(null));
		Assert.True(GameData.IsInPoly(1, 1, square));
		Assert.False(GameData.IsInPoly(3, 1, square));
		Assert.False(GameData.IsInPoly(1, -1, square));
	}

	[Fact]
	public void MovesAreBlockedByTheBorderAndTheOwnTrailButNotARivalTrail()
	{
		Fresh();
		int e = GameData.edge;
		// The first three calls each try to step off or past the playable border.
		Assert.False(GameData.CanMove(e, e + 5, MoveD.left, 1));
		Assert.False(GameData.CanMove(e + 5, e + GameData.gheight - 1, MoveD.up, 1));
		Assert.False(GameData.CanMove(e - 1, e + 5, MoveD.right, 1));
		Assert.True(GameData.CanMove(e + 5, e + 5, MoveD.down, 1));
		// Moving down from (e+5, e+5) enters (e+5, e+4), so a trail of player 1 there blocks
		// player 1 but not player 2 or a free cell.
		GameData.setRoadID(e + 5, e + 4, 1);
		Assert.False(GameData.CanMove(e + 5, e + 5, MoveD.down, 1));
		Assert.True(GameData.CanMove(e + 5, e + 5, MoveD.down, 2));
		Assert.True(GameData.CanMove(e + 5, e + 5, MoveD.down, GDataType.free));
	}

	[Fact]
	public void ClaimingMovesAPointFromTheOldOwnerAndOnlyTheOwnerClears()
	{
		Round();
		CPlayer two = gm.m_Players[1], three = gm.m_Players[2];
		// Taking player 2's spawn cell for player 3 moves one point: both start at 25, so 2 drops
		// to 24 and 3 rises to 26.
		GPos cell = Field<GPos>(two, "spawnPos");
		GameData.setBaseID(cell.x, cell.y, 3);
		Assert.Equal(new[] { 24, 26 }, new[] { two.m_nScore, three.m_nScore });
		// Claiming a cell the player already owns changes no score, and a clear by a non-owner is
		// ignored.
		GameData.setBaseID(cell.x, cell.y, 3);
		Assert.Equal(26, three.m_nScore);
		GameData.ClearBaseID(cell.x, cell.y, 2);
		Assert.Equal(3, GameData.getBaseID(cell.x, cell.y));
		GameData.ClearBaseID(cell.x, cell.y, 3);
		Assert.Equal(GDataType.free, GameData.getBaseID(cell.x, cell.y));
		Assert.Equal(25, three.m_nScore);

		// The score is floored at zero.
		two.m_nScore = 0;
		gm.decreaseScore(2);
		Assert.Equal(0, two.m_nScore);
	}

	[Fact]
	public void WithNoSpawnPlaceLeftTheHumanIsSentBackToTheMenu()
	{
		Round();
		// Filling every playable cell with player 2's base leaves no spawn place, so getSpawnPos
		// returns (-1, -1).
		for (int x = GameData.edge; x < GameData.edge + GameData.gwidth; x++)
			for (int y = GameData.edge; y < GameData.edge + GameData.gheight; y++)
				GameData.setBaseID(x, y, 2);
		Assert.Equal(new GPos(-1, -1), GameData.getSpawnPos());
		Human.resetPlayer();
		Assert.True(gm.uiMainMenu.activeSelf);
	}

	[Fact]
	public void BoostIsPaidFromTheBaseSideFarthestFromTheTrailStart()
	{
		Round();
		GPos spawn = Head();
		// A short Space press after the round starts boosts; the cells checked show which base
		// cells were given up and which kept.
		Do("wait 0.45", "key Space 0.02");
		Assert.Equal(GDataType.free, GameData.getBaseID(spawn.x - 2, spawn.y + 2));
		Assert.Equal(GDataType.free, GameData.getBaseID(spawn.x - 1, spawn.y + 1));
		Assert.Equal(Human.m_nPlayerID, GameData.getBaseID(spawn.x, spawn.y + 2));
		Assert.Equal(Human.m_nPlayerID, GameData.getBaseID(spawn.x - 2, spawn.y - 2));
		Assert.Equal(21, Human.m_nScore);
	}

	[Fact]
	public void OnAPhoneASwipeSteersAndAFingerInTheCornerBoosts()
	{
		Fresh(android: true);
		PlayerPrefs.SetInt("tutorial", 1);
		Do("wait 3", "click GameManager btnStartClick", "wait 0.45", "drag 400 300 600 320");
		Assert.Equal(MoveD.right, Human.m_nDirect);
		// Unity screen y grows upward, so dragging from y 300 to 100 steers down.
		Do("drag 600 300 590 100");
		Assert.Equal(MoveD.down, Human.m_nDirect);
		int score = Human.m_nScore;
		// A hold near the bottom-left corner boosts without turning, costing score.
		Do("hold 50 50 0.3");
		Assert.Equal(MoveD.down, Human.m_nDirect);
		Assert.True(Human.m_nScore < score);
	}

	[Fact]
	public void RivalsChaseANearTrailAndEscapeHomeWhenChasedOrWhenTheTargetGoes()
	{
		Round();
		Do("wait 0.1");
		CPlayer rival = gm.m_Players[1];
		GPos head = Head(rival);
		// A human trail cell close to the rival's head makes CheckChasePos pick it as the first
		// path target.
		GameData.setRoadID(head.x + 2, head.y - 3, Human.m_nPlayerID);
		rival.CheckChasePos();
		Assert.Equal(AIState.Chasing, rival.aiLogic.aiState);
		Assert.Equal(new GPos(head.x + 2, head.y - 3), rival.aiLogic.aiPath[0]);
		rival.setChased();
		Assert.Equal(AIState.Chasing, rival.aiLogic.aiState);
		// Once the target cell is cleared, the next updates switch the rival to escape toward its
		// own base.
		GameData.clearRoadID(head.x + 2, head.y - 3, Human.m_nPlayerID);
		Do("wait 0.15");
		Assert.Equal(AIState.Escaping, rival.aiLogic.aiState);
		Assert.True(GameData.IsBase(rival.aiLogic.aiPath[0].x, rival.aiLogic.aiPath[0].y, rival.m_nPlayerID));

		CPlayer other = gm.m_Players[2];
		gm.notifyChased(other.m_nPlayerID);
		Assert.Equal(AIState.Escaping, other.aiLogic.aiState);
	}

	[Fact]
	public void ARivalRefusesToTurnIntoItsOwnTrailOrPocket()
	{
		Round();
		CPlayer rival = gm.m_Players[1];
		MethodInfo closed = typeof(CPlayer).GetMethod("IsClosedForward", BindingFlags.Instance | BindingFlags.NonPublic);
		// The head and trail are private, so reflection places the head at (50, 50) facing up with
		// a trail whose last point is that head.
		typeof(CPlayer).GetField("startHeadPos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rival, new GPos(50, 50));
		rival.m_nDirect = MoveD.up;
		List<GPos> path = Field<List<GPos>>(rival, "pathGPos");
		path.Clear();
		path.AddRange(new[] { new GPos(50, 51), new GPos(46, 51), new GPos(46, 46), new GPos(53, 46), new GPos(53, 50), new GPos(50, 50) });
		Assert.True((bool)closed.Invoke(rival, new object[] { MoveD.up }));
		Assert.True((bool)closed.Invoke(rival, new object[] { MoveD.down }));
		Assert.False((bool)closed.Invoke(rival, new object[] { MoveD.right }));
	}

	[Fact]
	public void TheDebugPanelPagesAnEmptyListWithoutFailing()
	{
		Fresh();
		Do("click DebugManager OnBtxPrevClick", "click DebugManager OnBtnNextClick");
		// Paging with nothing listed must leave the text empty rather than throw.
		Assert.Equal(string.Empty, DebugManager.instance.transform.GetChild(0).GetComponent<Text>().text);
	}
}
