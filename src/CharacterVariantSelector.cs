/*
 * Tracks which character variant the player controls. Start collects every variant in the scene
 * and focuses the first; after that, control moves on swap-left, swap-right, or a mouse click that
 * hits a variant. SelectCharacter is the single place where focus changes. swapCharacter walks the
 * list around its ends until a selectable variant is found, and ends the game when none is.
 * Focusing spawns a pointer under the variant and raises its virtual camera priority, and
 * defocusing lowers it, so the highest-priority camera follows the controlled variant.
 */
using Cinemachine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterVariantSelector : MonoBehaviour
{
    public AbstractCharacterVariant currentVariant { get; private set; }
    public GameObject characterSelectorPointerPrefab;
    private List<AbstractCharacterVariant> availableCharacters;
    private int characterIndex;
    
    void Start()
    {
        AbstractCharacterVariant[] allAvailableCharacters = FindObjectsOfType<AbstractCharacterVariant>();
        availableCharacters = new List<AbstractCharacterVariant>();
        
        foreach (var character in allAvailableCharacters)
            availableCharacters.Add(character);
        
        characterIndex = 0;
        // Needs at least one variant; the first one found becomes controlled without a
        // CanBeSelected check.
        currentVariant = availableCharacters[characterIndex];
        
        focusCharacter(currentVariant);
    }

    void Update()
    {
        if (GameManager.instance.currentLevel.isPaused == true)
            return;
        
        if (GameManager.instance.inputController.GetSwapLeftDown() == true)
        {
            swapCharacter(-1);
        }

        if(GameManager.instance.inputController.GetSwapRightDown() == true)
        {
            swapCharacter(1);
        }

        if (GameManager.instance.inputController.GetMouseClickDown() == true)
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputController.GetMouseAxis()), out RaycastHit hit))
            {
                // The component is looked up on the hit transform only, not on its parents.
                AbstractCharacterVariant characterVariant = hit.transform.GetComponent<AbstractCharacterVariant>();
                if (characterVariant != null)
                    SelectCharacter(characterVariant);
            }
        }
    }

    public bool SelectCharacter(AbstractCharacterVariant characterVariant)
    {
        for (int i = 0; i < availableCharacters.Count; i++)
        {
            // A variant outside the collected list, or one already activated or dead, returns
            // false and leaves focus unchanged. Reselecting the current variant defocuses and
            // refocuses it, and the new pointer destroys the old one.
            if (availableCharacters[i] == characterVariant && availableCharacters[i].CanBeSelected())
            {
                defocusCharacter(currentVariant);
                focusCharacter(characterVariant);
                currentVariant = characterVariant;
                this.characterIndex = i;
                return true;
            }
        }
        return false;
    }

    public void swapCharacter(int increment, int executionNumber = 0)
    {
        characterIndex += increment;

        // Wraps around: -1 from index 0 goes to the last index, and stepping past the last goes to
        // 0.
        if (characterIndex < 0)
            characterIndex = availableCharacters.Count - 1;
        else if (characterIndex >= availableCharacters.Count)
            characterIndex = 0;

        AbstractCharacterVariant characterVariant = availableCharacters[characterIndex];

        if (SelectCharacter(characterVariant) == false)
        {
            // A zero increment would retry the same index forever, so retries step forward by one.
            if (increment == 0) increment = 1;
            // executionNumber counts retries, e.g. with 3 variants, calls 0 through 4 try five
            // indices before GameOver is called.
            if (executionNumber <= availableCharacters.Count)
            {
                swapCharacter(increment, executionNumber + 1);
            }
            else
            {
                GameManager.instance.GameOver();
            }
        }
    }

    private void focusCharacter(AbstractCharacterVariant character)
    {
        Instantiate(characterSelectorPointerPrefab,character.transform);
        character.SetControlledVariant(true);
        character.GetComponentInChildren<CinemachineVirtualCamera>().Priority = 100;
    }
    
    private void defocusCharacter(AbstractCharacterVariant character)
    {
        try
        {
            character.SetControlledVariant(false);
            character.GetComponentInChildren<CinemachineVirtualCamera>().Priority = 10;
        }
        catch (Exception e)
        {
        }

    }
}
