// Plain stand-in for the in-app store (UnityStoreKit), which is not rebuilt: it answers unpaid and never
// completes a purchase. It keeps the products it was asked to sell, so that a test can see them.
using System.Collections.Generic;

public class UnityStoreKit
{
    public static readonly UnityStoreKit Instance = new UnityStoreKit();

    public readonly List<string> requested = new List<string>();

    public void Buy(string productId)
    {
        requested.Add(productId);
    }
}
