using UnityEngine;

public static class Extensions
{
    public static T GetRandomItem<T>(this T[] items)
    {
        return items[Random.Range(0, items.Length)];
    }

    /// <summary>
    /// Makes the transform a child of parent, with local position zero, no rotation and scale one.
    /// </summary>
    public static void SetParentAndResetTransform(this Transform tsm, Transform parent)
    {
        tsm.SetParent(parent, false);
        tsm.localPosition = Vector3.zero;
        tsm.localRotation = Quaternion.identity;
        tsm.localScale = Vector3.one;
    }
}
