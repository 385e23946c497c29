/*
 * Base behaviour for each selectable character. Awake caches the sibling controllers and the
 * animator, and input fires the subclass ability through ActivateAbility while CanBeControlled
 * holds. The selector sets currentlyControlled through SetControlledVariant; activated and dead
 * then take the variant out of both control and selection. Kill, and a successful activation, each
 * start a coroutine that calls swapCharacter(0) on the selector if this variant is still the
 * controlled one, so control moves to another selectable variant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FMODUnity;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

[SelectionBase]
public abstract class AbstractCharacterVariant : MonoBehaviour
{
    [SerializeField]
    private GameObject visuals;

    private JumpAnimation jumpAnimation;
    private FallAnimation fallAnimation;
    
    [NonSerialized]
    public bool lizard;

    IEnumerator killCoroutine;
    IEnumerator activateCoroutine;
    
    public bool currentlyControlled { get; private set; }
    public bool activated { get; protected set; }
    public bool dead { get; private set; }
    public RotationController rotationController { get; private set; }
    public MovementController movementController { get; private set; }
    public Animator animator { get; private set; }

    protected void Awake()
    {
        // Taken from children, unlike the three required components below; ActivateAbility reads
        // isPlaying on both, so both are expected in the hierarchy.
        jumpAnimation = GetComponentInChildren<JumpAnimation>();
        fallAnimation = GetComponentInChildren<FallAnimation>();
        rotationController = gameObject.GetComponentRequired<RotationController>();
        movementController = gameObject.GetComponentRequired<MovementController>();
        animator = gameObject.GetComponentRequired<Animator>();
    }

    protected void Start()
    {
        currentlyControlled = false;
    }
    
    void Update()
    {
        if (CanBeControlled() && GameManager.instance.inputController.GetActivateDown() && !lizard)
            ActivateAbility();

        // While lizard is set and the body is within 1.5 units of its target cell, the parent of
        // visuals shrinks by 5% of its remaining scale each frame, e.g. 1 becomes 0.95, then about
        // 0.9025.
        if (lizard)
            if (Vector3.Distance(movementController.desiredGridLocation.ToVectorFloat(), movementController.currentWorldLocation) < 1.5f)
                visuals.transform.parent.localScale= Vector3.Lerp(visuals.transform.parent.localScale, Vector3.zero, 0.05f);  
    }

    protected abstract bool ExecuteAbility();

    public void ActivateAbility()
    {
        // An ability is refused while a jump or fall animation is running.
        if (jumpAnimation.isPlaying || fallAnimation.isPlaying)
            return;
        
        // Only a true result from the subclass marks the variant activated, which makes
        // CanBeControlled and CanBeSelected false from then on.
        if(ExecuteAbility() == true)
        {
            activated = true;
            activateCoroutine = ActivateCoroutine();
            StartCoroutine(activateCoroutine);
        }
    }

    public abstract bool CanAbilityBeActivated();

    public bool CanBeControlled()
    {
        return currentlyControlled && activated == false && dead == false && GameManager.instance.currentLevel.isPaused == false;
    }

    public bool CanBeSelected()
    {
        return activated == false && dead == false;
    }

    public void SetControlledVariant(bool b)
    {
        currentlyControlled = b;
    }

    public void Kill(float delay)
    {
        // A second call is ignored once a kill is scheduled, so the first call's delay wins.
        if (killCoroutine != null)
            return;

        // dead is set at once, so the variant leaves control and selection before the delay runs
        // out.
        dead = true;
        killCoroutine = KillCoroutine(delay);
        StartCoroutine(killCoroutine);
    }

    IEnumerator KillCoroutine(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            if (currentlyControlled)
            {
                // swapCharacter(0) keeps the index, and because this variant no longer passes
                // CanBeSelected, it steps forward to the next variant that does.
                FindObjectOfType<CharacterVariantSelector>().swapCharacter(0);
            }
            
            Destroy(gameObject);
        }
    }
    
    IEnumerator ActivateCoroutine()
    {
        while (true)
        {
            
            // 1.8 seconds after activation, control is handed to another variant if this one still
            // holds it.
            yield return new WaitForSeconds(1.8f);
            if (currentlyControlled)
                FindObjectOfType<CharacterVariantSelector>().swapCharacter(0);
        }
    }
    
    public void PlayJumpAnimation()
    {
        visuals.GetComponentInParent<JumpAnimation>().Play(movementController.speed);
    }
    
    public void PlayFallAnimation()
    {
        visuals.GetComponentInParent<FallAnimation>().Play();
    }

    public void StepSound()
    {
        RuntimeManager.PlayOneShot("event:/Step");
    }
}
