/*
 * Plays an Animator clip once the sway UI fires its start event, then changes scene when the clip
 * ends. Start opens the sway status and sway UIs and hooks EnableSway to the start event.
 * EnableSway enables the Animator and sets isPlaying. Update then polls layer 0 until normalized
 * time reaches 1, requests the SquareCarnivalHall scene and clears isPlaying so the request goes
 * out once.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.UI;

public class SwayController : MonoBehaviour
{
    public delegate void Delegate_OnEnterSwayScene();

    public Animator animator;

    public bool isPlaying;

    // Use this for initialization
    void Start()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();

            // Only an Animator fetched here starts disabled; one assigned in the inspector keeps
            // its own enabled state.
            animator.enabled = false;
        }

        GarviTor.Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_SwayStatus);
        GarviTor.Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_Sway);

        (GarviTor.Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Sway) as UI_Sway).EvnStartSwayGame -= EnableSway;
        (GarviTor.Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Sway) as UI_Sway).EvnStartSwayGame += EnableSway;
    }

    void Update()
    {
        if (animator == null || isPlaying == false)
        {
            return;
        }
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
        {
            GarviTor.Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareCarnivalHall, false);

            this.isPlaying = false;
            return;
        }
    }

    public void EnableSway()
    {
        if (animator != null)
        {
            animator.enabled = true;
        }

        this.isPlaying = true;
    }
}
