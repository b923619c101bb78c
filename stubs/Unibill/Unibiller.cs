// Stand-in for the Unibill billing plug-in, which talks to the app store. It answers as a store
// would for a user who has bought nothing: a purchase fails and a restore finds nothing. Only a
// test's own call may make billing unavailable.
using System;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public enum UnibillError { UNIBILLER_NOT_INITIALISED, BILLING_UNAVAILABLE }

public class PurchasableItem
{
    public string Id;
    public string localizedPriceString = "";
}

public static class Unibiller
{
    /// Set by a test to act as a device without a store account.
    public static bool billingAvailable = true;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseRefunded;

    public static UnibillError[] Errors => billingAvailable ? new UnibillError[0] : new[] { UnibillError.BILLING_UNAVAILABLE };

    public static void Initialise() => onBillerReady?.Invoke(billingAvailable ? UnibillState.SUCCESS : UnibillState.SUCCESS_WITH_ERRORS);
    public static PurchasableItem GetPurchasableItemById(string id) => id == null ? null : new PurchasableItem { Id = id };
    public static int GetPurchaseCount(PurchasableItem item) => 0;
    public static void restoreTransactions() => onTransactionsRestored?.Invoke(true);
    public static void initiatePurchase(PurchasableItem item) => onPurchaseFailed?.Invoke(item);
}
