using UnityEngine;

public class Gameitem_Collider : MonoBehaviour 
{
    /// <summary>
    /// Clears the study-side on/off flag so either side can then fold the tray open again.
    /// </summary>
    void OnClick()
    {
		GameObject itemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
		
		//양쪽에서 아이템버튼을 접을 줄 수 있도록  하기 위해, 아이템버튼 온오프 상태값을 false로 변경.
		Study_TimeGauage_Manager.isitemOnOff = false;
        itemCarrier.SendMessage("MoveDownEvent");
    }
}
