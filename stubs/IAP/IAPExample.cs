// Stand-in for the iOS in-app purchase plugin (IAPExample; the store is not here): a purchase never completes (unpaid).

public class IAPExample
{
    public static void Buy(string productId, string order)
    {
    }
}
