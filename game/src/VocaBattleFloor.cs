/*
 * Lays out a row of step cubes and matching count markers under the Panel_Sub child, one per
 * finished floor plus one for the current bout. Each cube's sprite comes from comparing its result
 * with the team in the game info, which must be assigned before AddOwnCheck runs.
 */
using UnityEngine;

public class VocaBattleFloor : MonoBehaviour {
	
	public int State;
	private VocaBattleGameInfo _vocaBattleGameInfo;
	//양쪽의 차례의 표시 양쪽의 마진, 단수의 표시 마진
	private float _fOwnStartPositionX = -220;
	private float _fOwnStartPositionY = -160;
	
	private float _fSingleStartPositionX = -250;
	private float _fSingleStartPositionY = 5;
	private float _fOwnMargin = 110;
	private float _fSingleMargin = 45;
	// Use this for initialization
	void Awake () {
		// -1 marks the current bout as undecided, so its cube keeps the prefab's default sprite.
		State = -1;
	}
	
	private void SetGameInfo(VocaBattleGameInfo gameInfo)
	{
		_vocaBattleGameInfo = gameInfo;
	}
	
	
	//팀원의 싸움에서 대결이 끝났을 때 팀원의 현재 팀원의 상태를 출력하는 형태 XX - 0000 -XX이런식으로 출력
	public void AddOwnCheck(CubeInfo info)
	{
		// The extra slot is for the current bout; for example, three finished floors give four
		// cubes at x = -220, -110, 0 and 110.
		int floorCount = info.FloorList.Length + 1;
		float startPosX = _fOwnStartPositionX;
		float startPosY = _fOwnStartPositionY;
		
		float startPosSX = _fSingleStartPositionX;
		float startPosSY = _fSingleStartPositionY;
		
		for(int i = 0; i < floorCount; i++)
		{
			//오른쪽 차례의 표시 만듬어줌 
			var Floor = Instantiate(Resources.Load("Prefabs/VocaBattleOwnCube")) as GameObject;
			// The parent is set before scale and position, so both are local to the OwnSet
			// container.
			Floor.transform.parent = gameObject.transform.FindChild("Panel_Sub").transform.FindChild("OwnSet").transform;
			Floor.transform.localScale = Vector3.one;
			Floor.transform.localPosition = new Vector3(startPosX,startPosY,0);
			
			startPosX += _fOwnMargin;
			Floor.name = "OwnCheck" + i.ToString();
			
			// The last slot reads State, because FloorList has no entry for it.
			int set = ((i != floorCount-1) ? info.FloorList[i] : State);
			
			// A result for the own team gets step03, and a result for the other team gets step02.
			if(set == _vocaBattleGameInfo.PlayerType)
			{
				Floor.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "img_battle_step03";
			}
			else if(set != -1)
			{
				Floor.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "img_battle_step02";
				
			}
			
			//팀원의 각각의 차례를 출력했는 단수를 표시해줌 
		
			var SingleCount = Instantiate(Resources.Load("Prefabs/VocaBattelCubeCheckCount")) as GameObject;
			SingleCount.transform.parent = gameObject.transform.FindChild("Panel_Sub").transform.FindChild("SingleCount").transform;
			SingleCount.transform.localScale = Vector3.one;
			SingleCount.transform.localPosition = new Vector3(startPosSX,startPosSY,0);
			
			startPosSX += _fSingleMargin;
			SingleCount.name = "single" + i.ToString();
		}
		
		
	}
	


}
