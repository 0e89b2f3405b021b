/*
 * Picks a random loading tip. The general tips are always in the pool, and the dash tips are added
 * once the save data shows a completed dash level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tips : MonoBehaviour
{
    public static string[] TipList = {
        "完成任务获得星星。",
        "尝试新角色！",
        "提示：轻触快速->快走。",
        "通过点击跳过动画。",
        "收集糖，很好！",
        "希望你玩得开心。",
        "慢慢来，不着急（通常）",
    };

    public static string[] TipDash = {
        "你可以刷卡冲刺！",
        "试过了吗？",
        "有些地方你只能用破折号才能到达。",
        "冲破障碍！"
    };

    public static string GetRandomTip()
    {
        // A new list is built on each call, so the dash tips join the pool as soon as the save
        // data changes.
        List<string> tipList = new List<string>();

        for (int i = 0; i < TipList.Length; i++)
        {
            tipList.Add(TipList[i]);
        }

        if (SaveData.HasDashLevelCompleted())
        {
            for (int i = 0; i < TipDash.Length; i++)
            {
                tipList.Add(TipDash[i]);
            }
        }

        // Random.Range with integers excludes the upper bound, so the index stays within the list.
        int randomIndex = UnityEngine.Random.Range(0, tipList.Count);

        return tipList[randomIndex];
    }
}
