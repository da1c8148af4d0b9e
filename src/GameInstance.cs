/*
 * Base class for game views; setupCommunication subscribes the subclass's NetworkHandle to
 * GameNetworkMgr packets.
 */
using UnityEngine;

public abstract class GameInstance:MonoBehaviour {
	public abstract void gameInitialData(byte[] data);

	public abstract void backToSelector();
	public abstract void NetworkHandle(ref byte[] data);

    public void setupCommunication() {
		GameNetworkMgr.OnRcvNetworkData.Add(NetworkHandle);
	}
}
