using System;
using UnityEngine;

/// <summary>
/// Shortcuts between grid cells (x, z as a Vector2Int) and world positions, and for components and
/// children.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Throws when the object lacks the component, so a missing part shows at once.
    /// </summary>
    public static T GetComponentRequired<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
            throw new InvalidOperationException($"{gameObject.name} needs a {typeof(T).Name}");
        return component;
    }

    public static Vector2 ToVectorFloat(this Vector2Int vector) => new Vector2(vector.x, vector.y);

    /// <summary>
    /// Rounds each axis to the nearest whole number, so a position gives the cell it is closest to.
    /// </summary>
    public static Vector3Int ToVectorInt(this Vector3 vector) =>
        new Vector3Int(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y), Mathf.RoundToInt(vector.z));

    public static Vector2Int ToVector2IntWithoutY(this Vector3Int vector) => new Vector2Int(vector.x, vector.z);

    public static Vector2 ToVector2WithoutY(this Vector3 vector) => new Vector2(vector.x, vector.z);

    public static Vector3 ToVector3NewY(this Vector2 vector, float y = 0.0f) => new Vector3(vector.x, y, vector.y);

    public static Vector3Int ToVector3IntNewY(this Vector2Int vector, int y) => new Vector3Int(vector.x, y, vector.y);

    public static Vector3 WithY(this Vector3 vector, float y) => new Vector3(vector.x, y, vector.z);

    /// <summary>
    /// Play mode only: the children go at the end of the frame.
    /// </summary>
    public static void DestroyAllChildren(this Transform transform)
    {
        foreach (Transform child in transform)
            UnityEngine.Object.Destroy(child.gameObject);
    }

    public static void DestroyImmediateAllChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
            UnityEngine.Object.DestroyImmediate(transform.GetChild(i).gameObject);
    }
}
