/*
 * Drives a tile's animator from trigger contacts. A layer-6 character that is neither a lizard nor
 * mid-jump switches it once to "Over" with dust, and leaving under the same conditions plays a
 * sound and sets "Left". It also plays a rare random idle animation.
 */
using UnityEngine;
using FMODUnity;

public class FallTrigger : MonoBehaviour
{
    [SerializeField] private Animator animator;
    public ParticleSystem dust;

    /// <summary>
    /// Latches after the first SetOver, so staying in the trigger does not fire "Over" again.
    /// </summary>
    private bool over;

    private void SetOver()
    {
        animator.SetTrigger("Over");
        dust.Play();
        over = true;
    }

    private void OnTriggerStay(Collider other)
    {
        if (over)
        {
            return;
        }

        var ac = other.gameObject.GetComponent<AbstractCharacterVariant>();
        if (other.gameObject.layer == 6 && !ac.lizard && !ac.movementController.GetComponentInChildren<JumpAnimation>().isPlaying)
        {
            SetOver();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var ac = other.gameObject.GetComponent<AbstractCharacterVariant>();
        if (other.gameObject.layer == 6 && !ac.lizard && !ac.movementController.GetComponentInChildren<JumpAnimation>().isPlaying)
        {
            Exit();
        }
    }

    public void DestroyParent()
    {
        Destroy(transform.parent.gameObject);
    }

    private void FixedUpdate()
    {
        // Gives a 0.75 / 1000 = 0.00075 chance per physics step, about once every 1,333 steps.
        if (Random.Range(0f, 1f) < (0.75f / 1000))
        {
            animator.SetTrigger("Idle");
            dust.Play();
        }
    }

    public void Exit()
    {
        RuntimeManager.PlayOneShot("event:/Earth");
        animator.SetBool("Left", true);
    }
}
