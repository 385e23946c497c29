/*
 * Applies one serialized radius to all four corners; setting Radius marks the graphic's vertices
 * dirty so the new radius is redrawn.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
  [ModifierID("Uniform")]
  public class UniformModifier : ProceduralImageModifier
  {
    [SerializeField]
    private float radius = 0.0f;

    public float Radius
    {
      get => radius;
      set
      {
        radius = value;
        _Graphic.SetVerticesDirty();
      }
    }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
      return new Vector4(radius, radius, radius, radius);
    }
  }
}
