/*
 * Loads a sprite from Resources once, caches it in a static field, and compares sprites against
 * that cached instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

public static class EmptySprite
{
  private static Sprite instance;

  public static Sprite Get()
  {
    if (instance == null)
      instance = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
    return instance;
  }

  public static bool IsEmptySprite(Sprite s)
  {
    return Get() == s;
  }
}
