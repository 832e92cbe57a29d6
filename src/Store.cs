/// <summary>
/// The device's app store, through which a pack is bought before the game server checks the
/// receipt. No app store is reachable from this client: the store opens, and every purchase
/// answers not paid.
/// </summary>
public class Store
{
    public delegate void OnPaymentResult(PaymentResult result);

    /// <summary>
    /// The outcome of one purchase at the store.
    /// </summary>
    public class PaymentResult
    {
        public bool successed;
        public string pid;
        public string receipt;

        public override string ToString()
        {
            return "PaymentResult [successed = " + successed + ", pid = " + pid + "]";
        }
    }

    /// <summary>
    /// True while a purchase waits for the store's answer; the idle check leaves the player alone
    /// meanwhile.
    /// </summary>
    public static bool IsWaitingBuyResultFromApple;

    private static Store instance;
    private bool _ready;

    public static Store Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Store();
            }
            return instance;
        }
    }

    public void Init()
    {
        _ready = true;
    }

    public bool IsStoreReady()
    {
        return _ready;
    }

    /// <summary>
    /// Purchases need the game server to check them.
    /// </summary>
    public bool IsNetworkUseable()
    {
        return NetMessageCenter.Instance.IsOK();
    }

    public void Buy(string productId, OnPaymentResult callback)
    {
        IsWaitingBuyResultFromApple = false;
        PaymentResult result = new PaymentResult();
        result.successed = false;
        result.pid = productId;
        result.receipt = string.Empty;
        if (callback != null)
        {
            callback(result);
        }
    }
}
