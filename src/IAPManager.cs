/*
 * Keeps the table of purchasable items and static callback slots, and routes a finished purchase
 * by its ID string. ProcessPurchase compares the ID ordinally against each table entry. Any match
 * records that an IAP was bought, and UnlimitedDash also saves the dash unlock. The success
 * handlers then run once and are cleared. IsInitialized returns true unconditionally, so every
 * guard built on it passes.
 */
using UnityEngine;

public class IAPManager : SingletonBehaviour<IAPManager> {

    public static readonly IAPDefinition[] IAPList =
        new IAPDefinition[] {
            new IAPDefinition(IAPItem.SCPack01, "SCPack01", "com.taltavo.sillywalks.scpack01", "com.taltavo.sillywalks.scpack01"),
            new IAPDefinition(IAPItem.SCPack02, "SCPack02", "com.taltavo.sillywalks.scpack02" , "com.taltavo.sillywalks.scpack02"),
            new IAPDefinition(IAPItem.SCPack03, "SCPack03", "com.taltavo.sillywalks.scpack03", "com.taltavo.sillywalks.scpack03"),
            new IAPDefinition(IAPItem.SCPack04, "SCPack04", "com.taltavo.sillywalks.scpack04", "com.taltavo.sillywalks.scpack04"),
            new IAPDefinition(IAPItem.UnlimitedDash, "UnlimitedDash", "com.taltavo.sillywalks.unlimiteddash", "com.taltavo.sillywalks.unlimiteddash"),
        };

    public static System.Action OnIAPSuccess;
    public static System.Action<string> OnIAPFailed;
    public static System.Action OnRestoredPurchases;
    public static System.Action OnRestoredFailed;

    private void Start() {
        // Keeps this manager alive across scene loads.
        DontDestroyOnLoad( this );
    }

    /// <summary>
    /// This is a linear search that returns the first entry with the matching item. It returns null
    /// after logging when nothing matches, so ProcessPurchase needs every item it checks to be in
    /// IAPList.
    /// </summary>
    public static IAPDefinition GetIAPDefinition( IAPItem iapItem ) {
        foreach ( IAPDefinition def in IAPList ) {
            if ( def.Item == iapItem ) {
                return def;
            }
        }
        Debug.LogError( "Couldn't find IAP Definition" );
        return null;
    }

    public void InitializePurchasing() {
        if ( IsInitialized() ) {
            return;
        }
    }

    public static bool IsInitialized() {
        return true;
    }

    public void BuyProductID( IAPDefinition iap ) {
        try {
            if ( IsInitialized() ) {
            }
        } catch ( System.Exception ) {
        }
    }

    public static void SetCallbacks( System.Action onSuccess, System.Action<string> onFail ) {
        // Handlers are added with +=, so repeated calls without a purchase in between stack, and
        // each stacked handler runs on the next success.
        OnIAPSuccess += onSuccess;
        OnIAPFailed += onFail;
    }

    /// <summary>
    /// Assigning null drops every subscriber at once, including ones registered by other callers.
    /// </summary>
    public static void RemoveCallbacks() {
        OnIAPSuccess = null;
        OnIAPFailed = null;
    }

    /// <summary>
    /// The id is matched against the ID field, such as "SCPack01", not against the store keys. For
    /// the pack ids this method only logs; it adds no currency.
    /// </summary>
    public void ProcessPurchase( string id ) {
        bool success = true;

        if ( string.Equals( id, IAPManager.GetIAPDefinition( IAPItem.SCPack01 ).ID, System.StringComparison.Ordinal ) ) {
            Debug.Log( string.Format( "ProcessPurchase Success. Product: '{0}'", id ) );
        } else if ( string.Equals( id, IAPManager.GetIAPDefinition( IAPItem.SCPack02 ).ID, System.StringComparison.Ordinal ) ) {
            Debug.Log( string.Format( "ProcessPurchase Success. Product: '{0}'", id ) );
        } else if ( string.Equals( id, IAPManager.GetIAPDefinition( IAPItem.SCPack03 ).ID, System.StringComparison.Ordinal ) ) {
            Debug.Log( string.Format( "ProcessPurchase Success. Product: '{0}'", id ) );
        } else if ( string.Equals( id, IAPManager.GetIAPDefinition( IAPItem.SCPack04 ).ID, System.StringComparison.Ordinal ) ) {
            Debug.Log( string.Format( "ProcessPurchase Success. Product: '{0}'", id ) );
        } else if ( string.Equals( id, IAPManager.GetIAPDefinition( IAPItem.UnlimitedDash ).ID, System.StringComparison.Ordinal ) ) {
            SaveData.SaveDashPurchased();
            Debug.Log( string.Format( "ProcessPurchase Success. Product: '{0}'", id ) );
        } else {
            success = false;
            Debug.Log( string.Format( "ProcessPurchase Failed. Unrecognized product: '{0}'", id ) );
        }

        // An unrecognised id only logs, so OnIAPFailed is not raised and the registered callbacks
        // stay in place.
        if ( success ) {
            OnSuccessfulPurchase();
        }
    }

    private void OnSuccessfulPurchase() {
        SaveData.SaveHasBoughtIAP();

        // The null check is needed because RemoveCallbacks leaves the delegate null after each
        // success.
        if ( OnIAPSuccess != null ) {
            OnIAPSuccess();
        }

        // Clearing after the call makes the handlers one-shot per successful purchase.
        RemoveCallbacks();
    }

    public void RestorePurchases() {
    }
}
