/*
 * Static coin helpers. The balance lives in SaveData, and each change is saved at once and then
 * announced through OnSCAmountChanged.
 */
using System;
using UnityEngine;

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public static Action OnSCAmountChanged;

    public static int CurrentSCAmount { get { return SaveData.GetSCAmount(); } }

    public static bool HasEnoughSC(int price)
    {
        // A balance equal to the price counts as enough.
        return (SaveData.GetSCAmount() >= price);
    }
    public static void AddSC(int amount)
    {
        int scAmount = SaveData.GetSCAmount() + amount;
        SaveData.SaveSCAmount(scAmount);
        if (OnSCAmountChanged != null)
        {
            OnSCAmountChanged();
        }
    }
    public static void DeductSC(int amount)
    {
        // There is no balance check here; RevivePage calls HasEnoughSC before deducting.
        int scAmount = SaveData.GetSCAmount() - amount;
        SaveData.SaveSCAmount(scAmount);
        if (OnSCAmountChanged != null)
        {
            OnSCAmountChanged();
        }
    }
}
