using System.Collections.Generic;
using Communication;

// the table games' service user: hands each body to the handler of its first byte, holding them while stopReceive
public class GameService : ServiceUser
{
	public delegate bool receiveDelegate(ref byte[] data);

	public Dictionary<int, receiveDelegate> recvHandlers = new Dictionary<int, receiveDelegate>();
	public bool stopReceive = false;

	private Queue<byte[]> m_Waiting = new Queue<byte[]>();

	public GameService()
	{
	}

	// joins the game's service (SERVICE_MAIN + game no)
	public GameService(int nGameNo)
	{
		XMain.instance.addService(this, CConnectManager.SERVICE_MAIN + nGameNo);
	}

	public override void receive(byte[] data)
	{
		// Bodies are queued first, so those held while stopReceive is set keep their order until
		// graphicThreadTick sends them.
		m_Waiting.Enqueue(data);
		dispatch();
	}

	public override void graphicThreadTick()
	{
		dispatch();
	}

	private void dispatch()
	{
		// Checked before each body, so a handler that sets stopReceive holds back the rest.
		while (!stopReceive && m_Waiting.Count > 0)
		{
			byte[] data = m_Waiting.Dequeue();
			receiveDelegate handler;
			// Empty bodies and bodies whose first byte has no handler are dequeued and dropped.
			if (data.Length > 0 && recvHandlers.TryGetValue(data[0], out handler))
			{
				handler(ref data);
			}
		}
	}
}
