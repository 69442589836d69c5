using MIVEFEN.Connectivity.Internal;

/// <summary>
/// Starts the persistent network watcher, which raises ConnectivityBase.onNetworkStateChangeEvent.
/// </summary>
public static class Connectivity
{
	public static void Init()
	{
		CreationHelper.SpawnScriptInstance<ConnectivityBase>(PersistentAnchor.Get());
	}
}
