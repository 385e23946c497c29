using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
  /// <summary>
  /// Gives the corner radii of the procedural image on the same object.
  /// </summary>
  public abstract class ProceduralImageModifier : MonoBehaviour
  {
    private Graphic graphic;

    /// <summary>
    /// The Graphic on this object, fetched once.
    /// </summary>
    protected Graphic _Graphic
    {
      get
      {
        if (graphic == null)
          graphic = GetComponent<Graphic>();
        return graphic;
      }
    }

    /// <summary>
    /// Radii of the four corners in x, y, z, w order.
    /// </summary>
    public abstract Vector4 CalculateRadius(Rect imageRect);
  }
}
