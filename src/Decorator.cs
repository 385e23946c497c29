/*
 * Scatters random decoration prefabs over the plain floor cells of a square grid, at play start or
 * from the editor's context menu. GenerateDecoration clears decorationParent and scans every cell.
 * It gives each cell that is floor but not falling floor several random rolls, and
 * SpawnDecorationAt places a prefab for each hit with random jitter, yaw and uniform scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class Decorator : MonoBehaviour
{
    /// <summary>
    /// Grid coordinates run from -250 to 250 inclusive on both axes, so each generation tests 501 ×
    /// 501 = 251,001 cells.
    /// </summary>
    private int maxMapRadius = 250;

    [SerializeField] private Transform decorationParent;
    [SerializeField] private List<GameObject> decorationPrefabs;
    [SerializeField] private Vector2 minMaxScale;
    [Range(0, 1)]
    [SerializeField] private float probabilityOfAppearance = 0.1f;
    [Range(1, 10)]
    [SerializeField] private int maxElementsPerCell = 4;

    private WorldManager _worldManager;
    private WorldManager worldManager
    {
        get
        {
            // In play mode the level's world manager is looked up on every access; outside play
            // mode the WorldManager on this object is fetched once and cached.
            if (Application.isPlaying)
            {
                return GameManager.instance.currentLevel.worldManager;
            }
            if (_worldManager == null)
            {
                _worldManager = gameObject.GetComponentRequired<WorldManager>();
            }
            return _worldManager;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        GenerateDecoration();
    }

    [ContextMenu("Generate Decoration")]
    void GenerateDecoration()
    {
        if (Application.isPlaying)
        {
            decorationParent.DestroyAllChildren();
        }
        else
        {
            // Destroy is not allowed outside play mode, so regenerating from the editor needs the
            // immediate variant.
            decorationParent.DestroyImmediateAllChildren();
        }
        for (int y = -maxMapRadius; y <= maxMapRadius; y++)
        {
            for (int x = -maxMapRadius; x <= maxMapRadius; x++)
            {
                var gridLocation = new Vector2Int(x, y);
                if (worldManager.IsGridLocationFloor(gridLocation) && !worldManager.IsGridLocationFallingFloor(gridLocation, out var _))
                {
                    // Each roll is independent, so with the defaults of 4 rolls at 0.1 a cell gets
                    // 0 to 4 decorations, 0.4 on average.
                    for (int i = 0; i < maxElementsPerCell; i++)
                    {
                        if (Random.Range(0f, 1f) <= probabilityOfAppearance)
                        {
                            SpawnDecorationAt(gridLocation);
                        }
                    }
                }
            }
        }
    }

    private void SpawnDecorationAt(Vector2Int gridLocation)
    {
        var decoration = decorationPrefabs[Random.Range(0, decorationPrefabs.Count)];
        var offset = new Vector2(Random.Range(-0.49f, 0.49f), Random.Range(-0.49f, 0.49f));
        var go = Instantiate(decoration, (gridLocation.ToVectorFloat() + offset).ToVector3NewY(), Quaternion.Euler(0f, Random.Range(0f, 360f), 0f), decorationParent);
        go.transform.localScale = Vector3.one * Random.Range(minMaxScale.x, minMaxScale.y);
    }
}
