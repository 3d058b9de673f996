using UnityEngine;

/// <summary>Kept from the first scene on; tells whether the network can be reached.</summary>
public class NetworkCheck : MonoBehaviour
{
	public static NetworkCheck getInstance { get; private set; }

	void Awake()
	{
		if (getInstance != null && getInstance != this)
		{
			Destroy(this);
			return;
		}
		getInstance = this;
		DontDestroyOnLoad(this);
	}

	public bool isNetwork()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
