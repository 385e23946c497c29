/*
 * Exposes two methods, each playing a different one-shot sound event by path.
 */
using FMODUnity;
using UnityEngine;

public class Woodplank : MonoBehaviour
{
   public void sound1()
        {
            RuntimeManager.PlayOneShot("event:/Cop1"); 
        }
        public void sound2()
        {
            RuntimeManager.PlayOneShot("event:/Cop2"); 
        }
}
