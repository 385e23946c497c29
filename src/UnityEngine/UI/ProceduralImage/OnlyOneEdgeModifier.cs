/*
 * Rounds the two corners of one chosen edge with a shared radius and leaves the other two square.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
  [ModifierID("Only One Edge")]
  public class OnlyOneEdgeModifier : ProceduralImageModifier
  {
    [SerializeField]
    private float radius = 0.0f;
    [SerializeField]
    private ProceduralImageEdge side = ProceduralImageEdge.Top;

    public float Radius
    {
      get => radius;
      set
      {
        radius = value;
        _Graphic.SetVerticesDirty();
      }
    }

    public ProceduralImageEdge Side
    {
      get => side;
      set => side = value;
    }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
      // Each edge sets the two components it shares with its neighbours: Top uses x and y, Right y
      // and z, Bottom z and w, Left w and x. For example, Left with radius 8 gives (8, 0, 0, 8).
      switch (side)
      {
        case ProceduralImageEdge.Top:
          return new Vector4(radius, radius, 0.0f, 0.0f);
        case ProceduralImageEdge.Right:
          return new Vector4(0.0f, radius, radius, 0.0f);
        case ProceduralImageEdge.Bottom:
          return new Vector4(0.0f, 0.0f, radius, radius);
        case ProceduralImageEdge.Left:
          return new Vector4(radius, 0.0f, 0.0f, radius);
        default:
          // Any value outside the four named edges gives a square shape.
          return new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
      }
    }

    public enum ProceduralImageEdge
    {
      Top,
      Bottom,
      Left,
      Right,
    }
  }
}
