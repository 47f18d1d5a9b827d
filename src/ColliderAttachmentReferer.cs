/*
 * On Awake, passes a serialized collider and component pair to
 * ObjectAttachmentReferer.RegisterLookup. The extension methods forward Collider calls to the same
 * static registry.
 */
using UnityEngine;

public class ColliderAttachmentReferer : ObjectAttachmentReferer
{
	[SerializeField]
	private Collider m_collider;

	[SerializeField]
	private Component m_attachment;

	void Awake()
	{
		// If either inspector field is left unassigned, registration is skipped.
		if(m_collider == null || m_attachment == null)
			return;

		ObjectAttachmentReferer.RegisterLookup(m_collider, m_attachment);
	}
}

public static class ColliderAttachmentRefererExtension
{
	public static T FindAttachment<T>(this Collider co) where T : Component
	{
		return ObjectAttachmentReferer.Find<T>(co);
	}

	public static void RegisterAttachment(this Collider co, Component comp)
	{
		ObjectAttachmentReferer.RegisterLookup(co, comp);
	}
}
