/*
 * Follows CharacterGenerator's static character-generated event while this component exists. Awake
 * subscribes and OnDestroy removes the handler, so the static event does not keep a destroyed
 * component referenced. The list, selection and playback handlers have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnimationArea : MonoBehaviour
{
    public GameObject GoPopupListAnimations;
    private UIPopupList popupListAnimations;

    // Use this for initialization
    void Awake()
    {
        InitControl();
        CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;
    }

    void OnDestroy()
    {
        CharacterGenerator.EvnOnGenerateCharacterDone -= HandleOnGenerateCharacterDone;
    }

    private void InitControl()
    {
    }

    private void UpdateAnimationList(List<string> arrayAnimationNames)
    {
    }

    private void HandleOnGenerateCharacterDone(GameObject generatedObject, bool bCreateMode)
    {
    }

    public void OnAnimationSelectionChanged()
    {
    }

    public void OnPlayCurrentAnimation()
    {
    }

    public void OnPauseCurrentAnimation()
    {
    }

    public void OnStopCurrentAnimation()
    {
    }
}
