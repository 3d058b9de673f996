using System;
using System.Xml.Serialization;
using UnityEngine;

public class CubeInfo
{
	//	CubeView
	public int	CubeIndex;		
	//	int[3]
	public int[] FloorList;		
	//	bool[2] [0]SentenceIsDone, [1]ListeningIsDone
	//	크큐브는 쌓이 있지 않으므로 문장만들기, 듣고 따라쓰기만 넘어간다.
	public bool[] JoinState;	

	public CubeInfo()
	{
		// FloorList starts empty, not three long, so it must be replaced before indexing. Both
		// JoinState flags start false.
		this.FloorList = new int[0];
		this.JoinState = new bool[2];
	}
}

//	CubeView가 바뀌었음을 PlayViewPanel에 알리기 위한 이벤트.
public class CubeStateChangedEventArgs : System.EventArgs
{
	public CubeStateChangedEventArgs(CubeInfo cubeInfo)
	{
		CubeInfo = cubeInfo;
	}

	//	상태가 바뀐 CubeInfo
	public CubeInfo CubeInfo { get; private set; }
}
