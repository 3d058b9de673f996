/*
 * Holds the starting team; IsVs reports whether a battle cube is assigned.
 */
using UnityEngine;

public class VocaBattleGameInfo {
	//시작 팀
	public int PlayerType;
	
	public VocaBattleCube BattleCube;
	
	public bool IsVs
	{
		get{ return BattleCube != null;}
	}
	
	
}
