/*
 * Runs m_Event when NGUI's reported hover state equals m_bIsOver: true fires on hover-enter, false
 * on hover-exit.
 */
using UnityEngine;

public class EventOnHover : MonoBehaviour {

    public EventDelegate m_Event;
    public bool m_bIsOver;

    void OnHover(bool isOver)
    {
        if (isOver == m_bIsOver)
        {
            m_Event.Execute();
        }
    }
}
