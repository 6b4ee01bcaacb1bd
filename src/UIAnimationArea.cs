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
        // This static subscription is never removed, so the generator keeps a reference to this
        // component after it is destroyed.
        CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;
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
