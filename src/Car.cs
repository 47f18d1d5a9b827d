/*
 * Caches its Transform and GameObject and exposes an onDropInWater event; OnDropInWater notifies
 * subscribers first, then disables the colliders on the car and its active children.
 */
using UnityEngine;
using System;

public class Car : MonoBehaviour {
    Transform m_tsm;
    GameObject m_go;

    /// <summary>
    /// Starts as an empty delegate so the call in OnDropInWater needs no null check.
    /// </summary>
    Action dropInWaterHandler = () => {};

    public event Action onDropInWater
    {
        add
        {
            this.dropInWaterHandler += value;
        }
        remove
        {
            this.dropInWaterHandler -= value;
        }
    }

    public Transform tsm
    {
        get
        {
            return this.m_tsm != null ? this.m_tsm : (this.m_tsm = GetComponent<Transform>());
        }
    }
    public GameObject go
    {
        get
        {
            return this.m_go != null ? this.m_go : (this.m_go = gameObject);
        }
    }

    void OnDropInWater()
    {
        dropInWaterHandler();

        foreach (Collider cld in tsm.GetComponentsInChildren<Collider>())
        {
            cld.enabled = false;
        }
    }
}
