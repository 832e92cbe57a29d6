/*
 * Reuses the resource trigger's target parsing, text building and one-int persistence, but counts
 * LootMana and LootGold quest messages instead of the collect messages. Goto sends the player to
 * the attack view rather than to a building. The localization key still differs from the collect
 * trigger, because it is built from this trigger's own type.
 */
using System;

public class QuestTrigger_LootResource : QuestTrigger_CollectResource {

    public QuestTrigger_LootResource(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("Loot Resource target " +   (ResourceType)_resourceType + ", num " + CompleteNum + ", targetNum " + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.LootMana:
                if (_resourceType == (int)ResourceType.Mana || _resourceType == (int)ResourceType.Any) {
                    // msgBody is the looted amount; the clamp below runs for every loot message,
                    // so CompleteNum stays at or under the goal.
                    CompleteNum += Convert.ToInt32(msg.msgBody);
                }
                if (CompleteNum >= _targetNum) {
                    CompleteNum = _targetNum;
                }
                break;
            case MsgQuestDefine.LootGold:
                if (_resourceType == (int)ResourceType.Gold || _resourceType == (int)ResourceType.Any) {
                    CompleteNum += Convert.ToInt32(msg.msgBody);
                }
                if (CompleteNum >= _targetNum) {
                    CompleteNum = _targetNum;
                }
                break;
            }
        }
    }


    public override void Goto() {
        if (isTriggered) {
            return;
        }
        QuestGotoHelp.GotoAttackView();
    }
}
