/*
 * Returns four independently set corner radii, ignoring the image size; setting Radius marks the
 * vertices dirty so the change is redrawn.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
  [ModifierID("Free")]
  public class FreeModifier : ProceduralImageModifier
  {
    [SerializeField]
    private Vector4 radius = Vector4.zero;

    public Vector4 Radius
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
      return radius;
    }

    protected void OnValidate()
    {
      // Negative inspector values are raised to 0 per component, e.g. (-3, 5, 0, 2) becomes (0, 5,
      // 0, 2).
      radius.x = Mathf.Max(0.0f, radius.x);
      radius.y = Mathf.Max(0.0f, radius.y);
      radius.z = Mathf.Max(0.0f, radius.z);
      radius.w = Mathf.Max(0.0f, radius.w);
    }
  }
}
