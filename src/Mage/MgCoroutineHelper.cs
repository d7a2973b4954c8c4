using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs delayed callbacks on its own behaviour, so callers need no coroutine of their own.
/// </summary>
public class MgCoroutineHelper : GlobalSingletonBehaviourStd<MgCoroutineHelper>
{
	/// <summary>
	/// Calls the callback after that many seconds.
	/// </summary>
	public static void WaitThenCallback(float seconds, Action callback)
	{
		Instance.StartCoroutine(WaitThenCallbackRoutine(seconds, callback));
	}

	static IEnumerator WaitThenCallbackRoutine(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback();
	}
}
