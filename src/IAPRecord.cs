/// <summary>
/// One purchase on its way to the game server's check: the product id, the store's receipt, when
/// it was made (ms) and which store (platform) it came from.
/// </summary>
public class IAPRecord
{
    public string pid;
    public string receipt;
    public long time;
    public int store;

    public static IAPRecord CreateRecord(string productId, string receipt, int store)
    {
        return CreateRecord(productId, receipt, TimerManager.GetMillisecondFromNow(), store);
    }

    public static IAPRecord CreateRecord(string productId, string receipt, long time, int store)
    {
        IAPRecord record = new IAPRecord();
        record.pid = productId;
        record.receipt = receipt;
        record.time = time;
        record.store = store;
        return record;
    }

    public override string ToString()
    {
        return "IAPRecord [pid = " + pid + ", time = " + time + ", store = " + store + "]";
    }
}
