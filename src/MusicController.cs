using UnityEngine;

/// <summary>
/// The game's music, kept on the game manager's object.
/// </summary>
public class MusicController : MonoBehaviour
{
}
