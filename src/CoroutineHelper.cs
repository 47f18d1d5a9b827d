using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineHelper : Singleton<CoroutineHelper>
{
    private Dictionary<string, IEnumerator> coroutines = new Dictionary<string, IEnumerator>();

    public static void StopAndStartCoroutine(MonoBehaviour starter, IEnumerator coroutine)
    {
        // Stopping first frees the key so the new enumerator is registered and started under it.
        StopCoroutine(starter, coroutine);
        StartCoroutine(starter, coroutine);
    }

    public static void StartCoroutine(MonoBehaviour starter, IEnumerator coroutine)
    {
        // With no instance, both calls do nothing.
        if (Instance == null)
        {
            return;
        }

        // The key combines the starter's instance ID with the enumerator's ToString. Two
        // enumerators of the same type from one starter share a key, and a second start is ignored
        // until a stop.
        string id = starter.GetInstanceID().ToString() + coroutine.ToString();
        if (!Instance.coroutines.ContainsKey(id))
        {
            Instance.coroutines.Add(id, coroutine);
            // An inactive starter still gets its key registered but nothing runs, so later starts
            // with that key are skipped.
            if (starter.gameObject.activeInHierarchy)
            {
                starter.StartCoroutine(Instance.coroutines[id]);
            }
        }
    }

    public static void StopCoroutine(MonoBehaviour starter, IEnumerator coroutine)
    {
        if (Instance == null)
        {
            return;
        }

        string id = starter.GetInstanceID().ToString() + coroutine.ToString();
        if (Instance.coroutines.ContainsKey(id))
        {
            starter.StopCoroutine(Instance.coroutines[id]);
            Instance.coroutines.Remove(id);
        }
    }
}
