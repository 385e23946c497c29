/*
 * Rounds the shape fully by giving every corner half the shorter side, e.g. a 200 by 60 rect gets
 * radius 30 on each corner.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
  [ModifierID("Round")]
  public class RoundModifier : ProceduralImageModifier
  {
    public override Vector4 CalculateRadius(Rect imageRect)
    {
      float minimalNormilizedRadius = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
      return new Vector4(minimalNormilizedRadius, minimalNormilizedRadius, minimalNormilizedRadius, minimalNormilizedRadius);
    }
  }
}
