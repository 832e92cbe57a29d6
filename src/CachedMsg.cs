/*
 * Holds one queued message together with the uid that marks its replacement slot.
 */
using Message;

class CachedMsg
{
	public int uid;
	public AbstractNetMessage msg;
}
