using UnityEngine;
/// <summary>
/// 開発者用コメントクラス
/// シーンDebugには開発者用コメントを置こう。
/// </summary>
public class DevComment : MonoBehaviour
{
    /// <summary>
    /// A note shown in the inspector; nothing in this class reads it.
    /// </summary>
    public string message;
}
