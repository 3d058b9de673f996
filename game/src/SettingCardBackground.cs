/*
 * Sets this object's sprite to the card face for the shop's current member level. LoadBackground
 * arrives by message; it ignores its Hashtable and reads the static
 * ShopDetailController.member_level. It then picks an atlas by level band and takes the sprite
 * name from the Level enum.
 */
using UnityEngine;
using System.Collections;

public class SettingCardBackground : MonoBehaviour {
	
	public UIAtlas	lv_1_2_ref;
	public UIAtlas	lv_3_4_ref;
	public UIAtlas	lv_5_6_ref;
	
	private int		member_level;
	private string	sprite_name;

	void LoadBackground(Hashtable hashtable){
		UISprite sprite = GetComponent<UISprite> ();
		
		member_level = ShopDetailController.member_level;
		
		sprite_name = getLevelcardName (member_level);
		
		// Levels up to 6, including 0 and below, use the first atlas, 7–12 the second and 13–18
		// the third. Above 18 the atlas is left unchanged while the name falls back to LEVEL_00.
		if( 6 >= member_level){
			sprite.atlas = lv_1_2_ref;
		}else if( 6 < member_level && 12 >= member_level){
			sprite.atlas = lv_3_4_ref;
		}else if( 12 < member_level && 18 >= member_level){
			sprite.atlas = lv_5_6_ref;
		}
		
		sprite.spriteName = sprite_name;
		sprite.transform.localPosition = new Vector3(0,0,0);
	}
		
	/// <summary>
	/// Maps 1–18 to the matching Level value's Attribute string, so 7 gives LEVEL_07's; any other
	/// value gives LEVEL_00's.
	/// </summary>
	private string getLevelcardName(int lv){
		string levelCard = string.Empty;
		
		switch(lv)
		{
		case 1:
			levelCard =Level.LEVEL_01.Attribute();
			break;
		case 2:
			levelCard =Level.LEVEL_02.Attribute();
			break;
		case 3:
			levelCard =Level.LEVEL_03.Attribute();
			break;
		case 4:
			levelCard =Level.LEVEL_04.Attribute();
			break;
		case 5:
			levelCard =Level.LEVEL_05.Attribute();
			break;
		case 6:
			levelCard =Level.LEVEL_06.Attribute();
			break;
		case 7:
			levelCard =Level.LEVEL_07.Attribute();
			break;
		case 8:
			levelCard =Level.LEVEL_08.Attribute();
			break;
		case 9:
			levelCard =Level.LEVEL_09.Attribute();
			break;
		case 10:
			levelCard =Level.LEVEL_10.Attribute();
			break;
		case 11:
			levelCard =Level.LEVEL_11.Attribute();
			break;
		case 12:
			levelCard =Level.LEVEL_12.Attribute();
			break;
		case 13:
			levelCard =Level.LEVEL_13.Attribute();
			break;
		case 14:
			levelCard =Level.LEVEL_14.Attribute();
			break;
		case 15:
			levelCard =Level.LEVEL_15.Attribute();
			break;
		case 16:
			 levelCard =Level.LEVEL_16.Attribute();
			break;
		case 17:
			levelCard =Level.LEVEL_17.Attribute();
			break;
		case 18:
			levelCard =Level.LEVEL_18.Attribute();
			break;
		default:
			levelCard =Level.LEVEL_00.Attribute();
			break;
		}
		return levelCard;
	}
}
