using System;

namespace UnityEngine.UI.ProceduralImage
{
  /// <summary>
  /// The name under which a modifier is offered.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ModifierID : Attribute
  {
    public string Name { get; }

    public ModifierID(string name)
    {
      Name = name;
    }
  }
}
