using UnityEngine;

/// <summary>
/// Each instance persists across loads, so every copy, including one placed in a later scene, calls
/// Messenger.Cleanup when disabled.
/// </summary>
public sealed class MessengerHelper : MonoBehaviour
{
	void Awake()
	{
		// This prevents Unity from destroying the gameobject the MessengerHelper script is attached to upon a load of a new
		// scene. If the gameObject would be destoyed, the MessengerHelper script would be destroyed along with it and the
		// helper would fail.
		DontDestroyOnLoad(gameObject);
	}
	
	public void OnDisable() {
		// This makes sure that when the script is disabled (i.e. the game has changed) we cleanup all potential references
		// held in the Messenger by the listeners. This stops the Messenger from keeping stale references and being unable
		// to destroy the instance.
		Messenger.Cleanup();
	}
}
