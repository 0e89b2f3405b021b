using UnityEngine;

/// <summary>
/// Functions that are good for debugging
/// </summary>
public class DebugFunctions : MonoBehaviour 
{
	/// <summary>
	/// Deletes all progress 
	/// </summary>
	public void DeleteProgress()
	{
		// Wipes all saved progress and restarts the game.
		SceneController.WipeProgressAndRestart ();
	}
}
