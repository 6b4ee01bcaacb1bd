/*
 * Start shows the cursor. When a sender enables this ray receiver, it hides the cursor and m_gUI.
 * When disabled, it shows the cursor again and restores m_gUI only while the game state is None.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;

/// <summary>
/// 屏幕切换
/// </summary>

public class ScreenCon : RayRecrive
{

    public GameObject m_gUI;

    void Start()
    {
        RayCast.ShowCursor();
    }

    protected override void EnableEvent(Transform sender)
    {
        base.EnableEvent(sender);
        RayCast.HideCursor();
        m_gUI.SetActive(false);
    }

    protected override void DisableEvent()
    {
        base.DisableEvent();
        if (Game.Instance().StateManager.State == GameState.None)
        {
            m_gUI.SetActive(true);
        }
        RayCast.ShowCursor();
    }
}
