// Stand-in for Ultimate Mobile's in-app billing (UM_InAppPurchaseManager, Google Play billing behind it): not the
// real plugin. Nothing is sent and nothing is ever paid: every Purchase answers at once with OnPurchaseFinished,
// isSuccess false, for that product. Products carry no store price.
using System;
using UnityEngine;

public interface UM_InAppClient
{
    event Action<UM_PurchaseResult> OnPurchaseFinished;
    void Connect();
    void Purchase(string productId);
}

public class UM_InAppProduct
{
    public string id { get; internal set; }
    public string DisplayName { get; internal set; } = string.Empty;
    public string LocalizedPrice { get; internal set; } = string.Empty;
    public string CurrencyCode { get; internal set; } = string.Empty;
    public float ActualPriceValue { get; internal set; }
}

public class UM_PurchaseResult
{
    public bool isSuccess { get; internal set; }
    public UM_InAppProduct product { get; internal set; }
    public string TransactionId { get; internal set; } = string.Empty;
}

public static class UM_InAppPurchaseManager
{
    static UM_InAppPurchaseManager()
    {
        Host.OnReset += () => Client = new UnpaidClient();
    }

    public static UM_InAppClient Client { get; private set; } = new UnpaidClient();

    public static UM_InAppProduct GetProductById(string id)
    {
        return new UM_InAppProduct { id = id };
    }

    private class UnpaidClient : UM_InAppClient
    {
        public event Action<UM_PurchaseResult> OnPurchaseFinished;

        public void Connect()
        {
            Console.WriteLine("[UltimateMobile] billing Connect");
        }

        public void Purchase(string productId)
        {
            Console.WriteLine("[UltimateMobile] Purchase " + productId + " -> not paid");
            OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = false, product = GetProductById(productId) });
        }
    }
}
