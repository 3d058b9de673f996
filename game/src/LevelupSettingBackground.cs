/*
 * Handles the LoadBackground message by choosing the level card sprite for a level. The level
 * picks one of three atlases by range, and getLevelcardName picks the sprite name. The sprite is
 * then placed at the parent's origin.
 */
using UnityEngine;

public class LevelupSettingBackground : MonoBehaviour {

    public UIAtlas SHOP_CARD_01_ref;
    public UIAtlas SHOP_CARD_02_ref;
    public UIAtlas SHOP_CARD_03_ref;

    private int member_level;
    private string sprite_name;

    private void LoadBackground(int level)
    {
        UISprite sprite = GetComponent<UISprite>();
        // A level of 0 is treated as 1.
        member_level = (level != 0 ? level : 1);
        sprite_name = getLevelcardName(member_level);

        // Levels up to 6, including negative ones, use the first atlas; 7–12 use the second and
        // 13–18 the third. Above 18 the atlas is left unchanged, while the name falls back to
        // LEVEL_00.
        if (member_level <= 6)
        {
            sprite.atlas = SHOP_CARD_01_ref;
        }
        else if (6 < member_level && member_level <= 12)
        {
            sprite.atlas = SHOP_CARD_02_ref;
        }
        else if (12 < member_level && member_level <= 18)
        {
            sprite.atlas = SHOP_CARD_03_ref;
        }

        sprite.spriteName = sprite_name ;
        sprite.transform.localPosition = new Vector3 (0,0,0);
    }

    private string getLevelcardName(int lv)
    {
        string strName = string.Empty;

        // Levels 1–18 map to the matching Level value's Attribute; any other level maps to
        // LEVEL_00.
        switch (lv)
        {
            case 1: strName = Level.LEVEL_01.Attribute(); break;
            case 2: strName = Level.LEVEL_02.Attribute(); break;
            case 3: strName = Level.LEVEL_03.Attribute(); break;
            case 4: strName = Level.LEVEL_04.Attribute(); break;
            case 5: strName = Level.LEVEL_05.Attribute(); break;
            case 6: strName = Level.LEVEL_06.Attribute(); break;
            case 7: strName = Level.LEVEL_07.Attribute(); break;
            case 8: strName = Level.LEVEL_08.Attribute(); break;
            case 9: strName = Level.LEVEL_09.Attribute(); break;
            case 10: strName = Level.LEVEL_10.Attribute(); break;
            case 11: strName = Level.LEVEL_11.Attribute(); break;
            case 12: strName = Level.LEVEL_12.Attribute(); break;
            case 13: strName = Level.LEVEL_13.Attribute(); break;
            case 14: strName = Level.LEVEL_14.Attribute(); break;
            case 15: strName = Level.LEVEL_15.Attribute(); break;
            case 16: strName = Level.LEVEL_16.Attribute(); break;
            case 17: strName = Level.LEVEL_17.Attribute(); break;
            case 18: strName = Level.LEVEL_18.Attribute(); break;
            default: strName = Level.LEVEL_00.Attribute(); break;
        }

        return strName;
    }
}
