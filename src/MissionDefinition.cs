/*
 * Describes one level mission and derives how it is shown. The constructor stores the type, sub
 * type, target count and icon scale, then SetupParameters picks the label, the icon and whether
 * the icon and count are visible. Mission icons come from one sprite sheet loaded from Resources
 * on the first construction. Every instance shares that sheet through two static arrays, one of
 * sprites and one of their names at matching indexes. Sprites are looked up by name, so a sprite
 * whose name is not in the sheet yields a null icon and a logged error.
 */
using UnityEngine;
using System;

/// <summary>
/// Mission definitions.
/// </summary>
[Serializable]
public class MissionDefinition
{
    public MissionType Type;
    public MissionSubType SubType;
    public int Count;

    public bool ShowIcon;
    public bool ShowCount;
    public string Text;
    public Sprite Sprite;
    /// <summary>
    /// Shared cache of every sprite in the mission icon sheet; the first constructor call fills it
    /// and it is never reloaded.
    /// </summary>
    private static Sprite[] m_missionSprites;
    /// <summary>
    /// Names of m_missionSprites at the same indexes, so GetSpriteFromArray can find a sprite with
    /// Array.IndexOf.
    /// </summary>
    private static string[] m_spriteNames;
    /// <summary>
    /// Size multiplier for the icon; the constructor argument sets it, but SetupParameters
    /// overrides it for some types and sub types.
    /// </summary>
    public float IconScaleFactor = 1f;

    /// <summary>
    /// iconScale survives only when neither the type nor the sub type sets its own scale; for
    /// example, Defeat with Defeat_Boss ends at 1.4 whatever value is passed.
    /// </summary>
    public MissionDefinition(MissionType type, MissionSubType subType = MissionSubType.None, int count = 0, float iconScale = 1f)
    {
        Type = type;
        SubType = subType;
        Count = count;
        IconScaleFactor = iconScale;
        // Only a null sprite array triggers loading, so a sheet with no sprites leaves an empty,
        // non-null array and loading is not retried.
        if (m_missionSprites == null) // set unchanging values once.
        {
            m_missionSprites = Resources.LoadAll<Sprite> ("Mission_Icons_01");
            m_spriteNames = new string[m_missionSprites.Length];
            for(int i = 0; i < m_spriteNames.Length; i += 1)
            {
                m_spriteNames[i] = m_missionSprites[i].name;
            }
        }
        // Runs last so the derived fields are computed from the type, sub type and count stored
        // above.
        SetupParameters();
    }

    /// <summary>
    /// different behaviour values for different mission types.
    /// </summary>
    public void SetupParameters()
    {
        // parameters based on mission types.
        if (Type == MissionType.Collect)
        {
            // The type chain runs first and sets Text, ShowIcon and ShowCount, plus a scale for
            // Defeat and Find; a type outside these eight branches logs an error and leaves those
            // fields as they were.
            Text = "收集";
            ShowIcon = true;
            ShowCount = true;
        }
        else if (Type == MissionType.Defeat)
        {
            Text = "失败";
            ShowIcon = true;
            ShowCount = false;
            // Defeat hides the count even when Count is positive; the later check on Count can
            // only turn ShowCount off, never on.
            IconScaleFactor = 1.3f;
        }
        else if (Type == MissionType.Rescue)
        {
            Text = "营救朋友";
            ShowIcon = false;
            ShowCount = false;
        }
        else if (Type == MissionType.Find)
        {
            Text = "寻找";
            ShowIcon = true;
            ShowCount = true;
			IconScaleFactor = 1.2f;
        }
        else if (Type == MissionType.Physics)
        {
            Text = "踢";
            ShowIcon = true;
            ShowCount = true;
        }
        else if (Type == MissionType.Dash)
        {
            Text = "驱逐";
            ShowIcon = true;
            ShowCount = true;
        }
        else if (Type == MissionType.Custom)
        {
            Text = "-";
            ShowIcon = false;
            ShowCount = false;
        }
        else if (Type == MissionType.FinishLevel)
        {
            Text = "完成关卡";
            ShowIcon = false;
            ShowCount = false;
        }
        else Debug.LogError ("Couldn't find Text Mission Parameter for " + Type);

        // check for invalid counts for mission types that needs counts.
        if (Count < 1) ShowCount = false;

        // parameters based on mission sub types. parameters in this section will override parameters set in the mission type section above.

        if (SubType == MissionSubType.None)
        {
            // The Count check before this chain hides the count when Count is below 1, for example
            // for a Collect mission with Count 0. None clears the sprite even for types that set
            // ShowIcon, so such a mission keeps an active icon with no sprite.
            Sprite = null;
        }
        else if (SubType == MissionSubType.Collectible_SugarCube)
        {
            // Each branch maps a sub type to a fixed sprite name in the icon sheet; a name missing
            // from the sheet gives a null Sprite and an error log from GetSpriteFromArray.
            Sprite = GetSpriteFromArray("Mission_Icon_SugarCube_01");
        }
        else if (SubType == MissionSubType.Find_Lollipop)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Lollipop_01");
            IconScaleFactor = 1.2f;
        }
        else if (SubType == MissionSubType.Find_Key)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Key_01");
        }
        // physics sub types.
        else if (SubType == MissionSubType.Physics_CoffeeCup)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_CoffeeCup_01");
        }
        else if (SubType == MissionSubType.Physics_SodaCan)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_SodaCan_01");
        }
        else if (SubType == MissionSubType.Physics_MilkCarton)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Milk_Carton_01");
        }
        else if (SubType == MissionSubType.Physics_PaperRoll)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Paper_Roll_01");
        }
        else if (SubType == MissionSubType.Physics_WineBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Wine_Bottle_01");
            IconScaleFactor = 1.4f;
        }
        else if (SubType == MissionSubType.Physics_GymBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Drinking_Bottle_01");
        }
        else if (SubType == MissionSubType.Physics_Football)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Football_01");
        }
        else if (SubType == MissionSubType.Physics_RubberBall)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_RubberBall_01");
        }
        else if (SubType == MissionSubType.Physics_BeerBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Beer_Bottle_01");
        }
        // dash sub types.
        else if (SubType == MissionSubType.Dash_CoffeeCup)
        {
            // Physics and Dash sub types for the same object share one sprite name, and the wine
            // bottle scale of 1.4 is set in both of its branches.
            Sprite = GetSpriteFromArray("Mission_Icon_CoffeeCup_01");
        }
        else if (SubType == MissionSubType.Dash_WineBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Wine_Bottle_01");
            IconScaleFactor = 1.4f;
        }
        else if (SubType == MissionSubType.Dash_BeerBottle)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Beer_Bottle_01");
        }
        // defeat sub types.
        else if (SubType == MissionSubType.Defeat_Boss)
        {
            // The Boss icon ends at 1.4 even though the Defeat type branch first set 1.3.
            Sprite = GetSpriteFromArray("Mission_Icon_Boss_01");
            IconScaleFactor = 1.4f;
        }
        else if (SubType == MissionSubType.Defeat_PotChaser)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_PotChaser_01");
        }
        else if (SubType == MissionSubType.Defeat_Vacuum)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Vacuum_01");
        }
        else if (SubType == MissionSubType.Defeat_Toaster)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Toaster_01");
        }
        else if (SubType == MissionSubType.Defeat_LawnMover)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Lawn_Mower_01");
        }
        else if (SubType == MissionSubType.Defeat_TennisMachine)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Tennis_Machine_01");
        }
        else if (SubType == MissionSubType.Defeat_Chainsaw)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Chainsaw_01");
        }
        else if (SubType == MissionSubType.Defeat_LeafBlower)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_LeafBlower_01");
        }
        else if (SubType == MissionSubType.Defeat_Sprinkler)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Sprinkler_01");
        }
        else if (SubType == MissionSubType.Defeat_BikeWheel)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_BikeWheel_01");
        }
        else if (SubType == MissionSubType.Defeat_CarWheel)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Car_Wheel_01");
        }
        else if (SubType == MissionSubType.Defeat_Jackhammer)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Jackhammer_01");
        }
        else if (SubType == MissionSubType.Defeat_ConreteMixer)
        {
            Sprite = GetSpriteFromArray("Mission_Icon_Conrete_Mixer_01");
        }
        else if (Type != MissionType.Custom)
        {
            // Only non-Custom types log here. A Custom sub type on a non-Custom type reaches this
            // error. Whenever no branch matches, Sprite keeps its previous value.
            Debug.LogError ("Couldn't find Sprite Mission Parameter for " + SubType);
        }

        // Custom sub types replace the type's Text last, whatever the type is; all other sub types
        // leave the type's text in place.
        if(SubType == MissionSubType.Custom_CoolIron)       Text = "把熨斗冷却一下";
        else if(SubType == MissionSubType.Custom_DryRoom)   Text = "把房间擦干";
        else if(SubType == MissionSubType.Custom_OpenGate)  Text = "开门";
        else if(SubType == MissionSubType.Custom_ArmCatapult)   Text = "吊起吊索";
        else if(SubType == MissionSubType.Custom_PressRemote)   Text = "按遥控器";
        else if(SubType == MissionSubType.Custom_GrillTurnOn)   Text = "点燃烤架";
        else if(SubType == MissionSubType.Custom_LowerBridge)   Text = "把桥放下";
        else if(SubType == MissionSubType.Custom_GrillTurnOff)  Text = "把烤架熄火";
        else if(SubType == MissionSubType.Custom_LaunchSeeSaw)  Text = "启动跷跷板";
        else if(SubType == MissionSubType.Custom_WalkOnTreadmill)   Text = "使用跑步机";
        else if(SubType == MissionSubType.Custom_BreakGlass)    Text = "打碎玻璃";
        else if(SubType == MissionSubType.Custom_MakeBridge)    Text = "搭桥";
        else if(SubType == MissionSubType.Custom_CarryShield)   Text = "带上防护罩";
        else if(SubType == MissionSubType.Custom_AddWeight)     Text = "增加重量";
        else if(SubType == MissionSubType.Custom_LiftPile)      Text = "吊桩";
    }

    private static Sprite GetSpriteFromArray(string spriteName)
    {
        // Finds the first sprite with exactly this name; this relies on the constructor having
        // filled m_spriteNames.
        int index = Array.IndexOf (m_spriteNames, spriteName);
        Sprite retVal = index >= 0 ? m_missionSprites[index] : null;
        // Covers both a missing name (index -1) and a null entry in the sheet, logging and
        // returning null so the mission gets no icon instead of an exception.
        if (retVal == null)
        {
            Debug.LogError ("Couldn't find Sprite: " + spriteName);
            return null;
        }
        return retVal;
    }
}
