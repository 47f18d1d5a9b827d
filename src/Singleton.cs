using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    /// <summary>
    /// Set in Awake; null before, and after the instance is destroyed.
    /// </summary>
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
