/*
 * Platform adapter whose login, init and center calls do nothing and whose purchase check is
 * answered synchronously: TryToBuyItem passes the item's pp_money to CheckEnoughMoney, which calls
 * back true whenever a callback is given, and OnCheckEnoughtMoney forwards the answer.
 */
using UnityEngine;
using AutoGenerate.Data;

public class PlatformPP : PlatformBase {

    private bool showChargeInsteadOfBuyAndPay = false;
    private bool _hasEnoughMoney = false;
    private int _totalPPAmount = 0;
    private DelegateResult ResultCheckEnoughtMoney;

    public override void InitPlatform() {
    }

    public override void ShowLoginWindows() {
    }

    public override void ShowCenterWindows() {
    }

    public override void OnLoginFailed() {
    }

    public override void TryToBuyItem(IAPRecord record, DelegateResult callback) {
        base.TryToBuyItem(record, callback);
        IAPConfig iap = IAPChecker.GetConfigFromPGID(record.pid);
        CheckEnoughMoney(iap.pp_money, OnCheckEnoughtMoney);
    }

    void OnCheckEnoughtMoney(bool enough) {
        Debug.Log("OnCheckEnoughtMoney, enough:" + enough);
        _hasEnoughMoney = enough;
        // With showChargeInsteadOfBuyAndPay false, this branch runs whatever enough is; either
        // branch clears the callback so it is answered once.
        if (enough || !showChargeInsteadOfBuyAndPay) {
            TryToBuyItemCallback(true);
            TryToBuyItemCallback = null;
        }
        else {
            TryToBuyItemCallback(false);
            TryToBuyItemCallback = null;
        }
    }

    public override void SendBuyItemToServer(IAPRecord record, DelegateResult callback) {
        base.SendBuyItemToServer(record, callback);
        IAPConfig iap = IAPChecker.GetConfigFromPGID(record.pid);
        // Only logs after the base call; _hasEnoughMoney holds the last check's result.
        Debug.Log("SendBuyItemToServer, enough:" + _hasEnoughMoney + ",bill:" + record.time + ",money:" + iap.pp_money);
    }

    /*
	 * Unity 屏幕旋转
	 */
    public void SetPlatformOritationEnable(bool enable) {
    }

    private void CheckEnoughMoney(int cost, DelegateResult callback) {
        if (callback != null) {
            callback(true);
        }
    }

}
