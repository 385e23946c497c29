/*
 * On Start, destroys every other active marker of this type in the scene, so the marker that
 * starts last is the one left.
 */
using UnityEngine;

public class CharacterSelectorPointer : MonoBehaviour
{
    private void Start()
    {
        CharacterSelectorPointer[] anotherPointers = FindObjectsOfType<CharacterSelectorPointer>();
        foreach (var anotherPointer in anotherPointers)
        {
            if (anotherPointer != this)
                anotherPointer.destroy();
        }
    }

    public void destroy()
    {
        Destroy(gameObject);
    }
}
