/*
 * Forwards Unity's trigger and collision messages for this GameObject to public delegate fields
 * that other code can replace or combine. Each field starts as an empty lambda, so the message
 * methods call it without a null check. Subclasses may override any message, but an override that
 * skips base stops that delegate from firing.
 */
using UnityEngine;

public delegate void TriggerEventHandler(Collider other);
public delegate void CollisionEventHandler(Collision collision);

public class ColliderEventListener : MonoBehaviour
{
	public Collider co { get; private set; }

	public TriggerEventHandler onTriggerEnter = (x) => {};
	public TriggerEventHandler onTriggerStay = (x) => {};
	public TriggerEventHandler onTriggerExit = (x) => {};

	public CollisionEventHandler onCollisionEnter = (x) => {};
	public CollisionEventHandler onCollisionStay = (x) => {};
	public CollisionEventHandler onCollisionExit = (x) => {};

	protected virtual void Awake()
	{
		// co stays null if no Collider is attached to the same GameObject.
		co = this.GetComponent<Collider>();
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		onTriggerEnter(other);
	}

	protected virtual void OnTriggerStay(Collider other)
	{
		onTriggerStay(other);
	}

	protected virtual void OnTriggerExit(Collider other)
	{
		onTriggerExit(other);
	}

	protected virtual void OnCollisionEnter(Collision collision)
	{
		onCollisionEnter(collision);
	}

	protected virtual void OnCollisionStay(Collision collision)
	{
		onCollisionStay(collision);
	}

	protected virtual void OnCollisionExit(Collision collision)
	{
		onCollisionExit(collision);
	}
}
