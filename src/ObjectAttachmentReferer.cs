using System.Collections.Generic;
using UnityEngine;

public class ObjectAttachmentReferer : MonoBehaviour
{
    static Dictionary<Object, Component> lookup = new Dictionary<Object, Component>();

    public static void RegisterLookup(Object key, Component attachment)
    {
        lookup[key] = attachment;
    }

    /// <summary>
    /// The component registered for the key as T, else null.
    /// </summary>
    public static T Find<T>(Object key) where T : Component
    {
        Component attachment;
        return lookup.TryGetValue(key, out attachment) ? attachment as T : null;
    }
}
