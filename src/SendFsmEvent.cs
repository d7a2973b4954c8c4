/*
 * Sends the event EventName to the PlayMakerFSM on GO. Each callback forwards only when its
 * matching bool flag is set, while the public methods all send unconditionally. The MT mouse
 * methods and OnExit_ are private and are not Unity messages, so they fire only when sent by name.
 */
using UnityEngine;

public class SendFsmEvent : MonoBehaviour
{
	private void Start()
	{
		if (this.onStart)
		{
			this.sendevent();
		}
	}

	private void OnEnable()
	{
		if (this.onEnable)
		{
			this.sendevent();
		}
	}

	private void OnDisable()
	{
		if (this.onDisable)
		{
			this.sendevent();
		}
	}

	private void OnDestroy()
	{
		if (this.onDestroy)
		{
			this.sendevent();
		}
	}

	private void OnMouseOverMT()
	{
		if (this.onMouseOver)
		{
			this.sendevent();
		}
	}

	private void OnMouseExitMT()
	{
		if (this.onMouseExit)
		{
			this.sendevent();
		}
	}

	private void OnMouseDownMT()
	{
		if (this.onMouseDown)
		{
			this.sendevent();
		}
	}

	private void OnMouseUpMT()
	{
		if (this.onMouseUp)
		{
			this.sendevent();
		}
	}

	/// <summary>
	/// The parameterless trigger and collision messages fire for any contact, whatever the other
	/// object is.
	/// </summary>
	private void OnTriggerEnter()
	{
		if (this.onTriggerEnter)
		{
			this.sendevent();
		}
	}

	private void OnTriggerExit()
	{
		if (this.onTriggerExit)
		{
			this.sendevent();
		}
	}

	private void OnCollisionEnter()
	{
		if (this.onCollisionEnter)
		{
			this.sendevent();
		}
	}

	private void OnCollisionExit()
	{
		if (this.onCollisionExit)
		{
			this.sendevent();
		}
	}

	private void OnExit_()
	{
		if (this.onExit)
		{
			this.sendevent();
		}
	}

	/// <summary>
	/// Each public alias below behaves identically.
	/// </summary>
	public void SendEvent()
	{
		this.sendevent();
	}

	public void sendEvent()
	{
		this.sendevent();
	}

	public void Sendevent()
	{
		this.sendevent();
	}

	public void SendFSMEvent()
	{
		this.sendevent();
	}

	public void sendFSMEvent()
	{
		this.sendevent();
	}

	public void sendFSMevent()
	{
		this.sendevent();
	}

	public void SendFSMevent()
	{
		this.sendevent();
	}

	public void FSMEvent()
	{
		this.sendevent();
	}

	public void FSMSendEvent()
	{
		this.sendevent();
	}

	public void FsmSendEvent()
	{
		this.sendevent();
	}

	public void FSMsendevent()
	{
		this.sendevent();
	}

	private void sendevent()
	{
		// GO must be set and carry a PlayMakerFSM; GetComponent returns the first one, looked up
		// on every send.
		this.GO.GetComponent<PlayMakerFSM>().SendEvent(this.EventName);
	}

	public GameObject GO;

	public string EventName;

	public bool onStart;

	public bool onEnable;

	public bool onDisable;

	public bool onDestroy;

	public bool onMouseOver;

	public bool onMouseExit;

	public bool onMouseDown;

	public bool onMouseUp;

	public bool onTriggerEnter;

	public bool onTriggerExit;

	public bool onCollisionEnter;

	public bool onCollisionExit;

	public bool onExit;
}
