/// <summary>
/// A message routed on the Quest internal channel; msgType is the quest event, msgBody its optional payload.
/// </summary>
public class MsgQuest : MsgInternal
{
    public MsgQuestDefine msgType;

    public MsgQuest(MsgQuestDefine type) : base(MsgInternalDefine.Quest)
    {
        msgType = type;
    }

    public MsgQuest(MsgQuestDefine type, object msgBody) : base(MsgInternalDefine.Quest, msgBody)
    {
        msgType = type;
    }
}
