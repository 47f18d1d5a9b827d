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
        // until a stop or until the first one ends.
        string id = starter.GetInstanceID().ToString() + coroutine.ToString();
        if (!Instance.coroutines.ContainsKey(id))
        {
            // An inactive starter runs nothing, so it registers no key either.
            if (starter.gameObject.activeInHierarchy)
            {
                Instance.coroutines.Add(id, RunAndRelease(id, coroutine));
                starter.StartCoroutine(Instance.coroutines[id]);
            }
        }
    }

    // Runs the coroutine and frees its key when it ends by itself.
    private static IEnumerator RunAndRelease(string id, IEnumerator coroutine)
    {
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
        Instance.coroutines.Remove(id);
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
