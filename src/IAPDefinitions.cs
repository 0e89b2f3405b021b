/*
 * Defines the soft-currency packs as base plus bonus amounts and maps pack purchase ids to them by
 * position.
 */
using UnityEngine;

public static class IAPDefinitions {

    public static IAPDefinitionSCPack[] SCPacks = new IAPDefinitionSCPack[] {																			// bonus in percent
        new IAPDefinitionSCPack("SC Pack 1", 600, 0),                                   // default
        new IAPDefinitionSCPack("SC Pack 2", 1500, 150),                                // 10%
        new IAPDefinitionSCPack("SC Pack 3", 3000, 750),                                // 25%
		new IAPDefinitionSCPack("SC Pack 4", 6000, 3000)                                // 50%
    };

    public enum IAP_ID {
        SCPack01 = 1, SCPack02 = 2, SCPack03 = 3, SCPack04 = 4,
        UnlimitedDash = 50
    }

    public static IAPDefinitionSCPack GetSCPackDefinition( IAPDefinitions.IAP_ID id ) {
        // The id is used as a one-based index: SCPack01 = 1 reads entry 0 and SCPack04 reads entry
        // 3, so only the values 1 to 4 have entries.
        return SCPacks[( int )id - 1];
    }
}

public class IAPDefinitionSCPack {

    public string Name;
    public int Amount;
    public int BonusAmount;

    public IAPDefinitionSCPack( string name, int amount, int bonusAmount ) {
        Name = name;
        Amount = amount;
        BonusAmount = bonusAmount;
    }

    public int GetFullAmount() {
        // For Pack 4 this gives 6000 + 3000 = 9000.
        return Amount + BonusAmount;
    }

    public int GetBonusPercent() {
        // For Pack 3 this gives 750 / 3000 * 100 = 25, and for Pack 2, 150 / 1500 * 100 = 10. The
        // int cast drops any fraction.
        return ( int )( ( float )BonusAmount / ( float )Amount * 100f );
    }
}
