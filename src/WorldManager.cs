using System;
using UnityEngine;

/// <summary>
/// Reads the level's grid from its colliders, with one physics query a cell over the floor and
/// obstacle layers. Works in edit mode too.
/// </summary>
public class WorldManager : MonoBehaviour
{
    private const int floorLayer = 8;
    private const int obstacleLayer = 9;

    public bool IsGridLocationFloor(Vector2Int gridLocation)
    {
        return Find(CollidersAt(gridLocation), floorLayer) != null;
    }

    public bool IsGridLocationEmpty(Vector2Int gridLocation)
    {
        return CollidersAt(gridLocation).Length == 0;
    }

    public bool IsGridLocationWalkable(Vector2Int gridLocation)
    {
        Collider[] colliders = CollidersAt(gridLocation);
        return Find(colliders, floorLayer) != null && Find(colliders, obstacleLayer) == null;
    }

    /// <summary>
    /// A crumbling tile holds its FallTrigger on a child, so the trigger's DestroyParent removes the
    /// whole tile.
    /// </summary>
    public bool IsGridLocationFallingFloor(Vector2Int gridLocation, out FallTrigger fallTrigger)
    {
        Collider floor = Find(CollidersAt(gridLocation), floorLayer);
        fallTrigger = floor == null ? null : floor.GetComponentInChildren<FallTrigger>();
        return fallTrigger != null;
    }

    /// <summary>
    /// Only a rock can be destroyed; obstacle is its collider.
    /// </summary>
    public bool IsGridLocationDestructible(Vector2Int gridLocation, out Collider obstacle)
    {
        obstacle = Find(CollidersAt(gridLocation), obstacleLayer);
        if (obstacle != null && obstacle.GetComponent<Rock>() == null)
            obstacle = null;
        return obstacle != null;
    }

    private Collider[] CollidersAt(Vector2Int gridLocation)
    {
        return Physics.OverlapBox(gridLocation.ToVectorFloat().ToVector3NewY(), new Vector3(0.4f, 2.0f, 0.4f), Quaternion.identity, 1 << floorLayer | 1 << obstacleLayer);
    }

    private static Collider Find(Collider[] colliders, int layer)
    {
        return Array.Find(colliders, collider => collider.gameObject.layer == layer);
    }
}
