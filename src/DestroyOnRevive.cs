using UnityEngine;

/// <summary>
/// Destroys a gameobject when the GameManager OnRevive event is invoked
/// </summary>
public class DestroyOnRevive : MonoBehaviour {

	void OnEnable()
	{
		// Unsubscribing in OnDisable keeps the event from calling into disabled or destroyed
		// objects.
		GameManager.OnRevive += Destroy;
	}

	void OnDisable()
	{
		GameManager.OnRevive -= Destroy;
	}

	private void Destroy()
	{
		Destroy (this.gameObject);
	}
}
