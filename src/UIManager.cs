using System.Linq;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// The screen of that type among the children, shown or not.
    /// </summary>
    public T GetUI<T>() where T : UI
    {
        return GetComponentsInChildren<T>(true).FirstOrDefault();
    }
}
