using UnityEngine;

/// <summary>
/// Reads the level's grid from its colliders: one physics query a cell, by layer. Works in edit mode
/// too.
/// </summary>
public class WorldManager : MonoBehaviour
{
    private const int floorLayer = 8;
    private const int obstacleLayer = 9;

    public bool IsGridLocationFloor(Vector2Int gridLocation)
    {
        return Find(gridLocation, floorLayer) != null;
    }

    public bool IsGridLocationEmpty(Vector2Int gridLocation)
    {
        return Find(gridLocation, floorLayer) == null && Find(gridLocation, obstacleLayer) == null;
    }

    public bool IsGridLocationWalkable(Vector2Int gridLocation)
    {
        return Find(gridLocation, floorLayer) != null && Find(gridLocation, obstacleLayer) == null;
    }

    /// <summary>
    /// A crumbling tile holds its FallTrigger on a child, so the trigger's DestroyParent removes the
    /// whole tile.
    /// </summary>
    public bool IsGridLocationFallingFloor(Vector2Int gridLocation, out FallTrigger fallTrigger)
    {
        Collider floor = Find(gridLocation, floorLayer);
        fallTrigger = floor == null ? null : floor.GetComponentInChildren<FallTrigger>();
        return fallTrigger != null;
    }

    /// <summary>
    /// Only a rock can be destroyed; obstacle is its collider.
    /// </summary>
    public bool IsGridLocationDestructible(Vector2Int gridLocation, out Collider obstacle)
    {
        obstacle = Find(gridLocation, obstacleLayer);
        if (obstacle != null && obstacle.GetComponent<Rock>() == null)
            obstacle = null;
        return obstacle != null;
    }

    private Collider Find(Vector2Int gridLocation, int layer)
    {
        Collider[] found = Physics.OverlapBox(gridLocation.ToVectorFloat().ToVector3NewY(), new Vector3(0.4f, 2.0f, 0.4f), Quaternion.identity, 1 << layer);
        return found.Length > 0 ? found[0] : null;
    }
}
