using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The returned enumerator does nothing until passed to StartCoroutine. The action runs once after
/// the delay, and never if the coroutine is stopped first.
/// </summary>
public static class CoroutineExtensions 
{
	/// <summary>
	/// Delays an action by a set time.
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="action">Action.</param>
	/// <param name="delay">Delay.</param>
	public static IEnumerator DelayAction(System.Action action, float delay) 
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
