using UnityEngine;

public class CarModel : MonoBehaviour
{
    public string id;
    public int cost;

    Transform m_tsm;
    public Transform tsm
    {
        get
        {
            return this.m_tsm != null ? this.m_tsm : (this.m_tsm = GetComponent<Transform>());
        }
    }

    /// <summary>
    /// A copy of the prefab "CarModels/&lt;id&gt;", or null where there is none.
    /// </summary>
    public static CarModel Create(string id)
    {
        var prefab = Resources.Load<GameObject>("CarModels/" + id);
        if (prefab == null)
            return null;

        return Instantiate(prefab).GetComponent<CarModel>();
    }
}
