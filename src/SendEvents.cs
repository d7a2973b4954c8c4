/*
 * Forwards this component's enable, start and disable callbacks to three inspector-assigned
 * UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class SendEvents : MonoBehaviour
{
	private void OnEnable()
	{
		this.onEnable.Invoke();
	}

	private void Start()
	{
		this.onStart.Invoke();
	}

	private void OnDisable()
	{
		this.onDisable.Invoke();
	}

	public UnityEvent onEnable;

	public UnityEvent onStart;

	public UnityEvent onDisable;
}
