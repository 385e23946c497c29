/*
 * Destroys its GameObject during physics steps once it sinks below minHeight, by default -50.
 */
using UnityEngine;

public class DestroyIfFallingDown : MonoBehaviour
{
    [SerializeField] private float minHeight = -50f;

    void FixedUpdate()
    {
        if (transform.position.y < minHeight)
        {
            Destroy(gameObject);
        }
    }
}
