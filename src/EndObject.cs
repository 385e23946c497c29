/*
 * A layer-6 collider entering this trigger plays a one-shot sound and loads the next level as
 * solved.
 */
using UnityEngine;
using FMODUnity;

public class EndObject : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 6)
        {
            RuntimeManager.PlayOneShot("event:/NivelCompleted");
            GameManager.instance.NextLevel(true);
        }
    }
}
