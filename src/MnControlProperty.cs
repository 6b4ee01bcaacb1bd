/*
 * An interaction point. While it is registered as the character's IsControlNode, attack input
 * calls DownOk and fires OkEvent instead of attacking. RemoveCharacterControlNode clears the link
 * only if it still points here, so a registration by another node is kept.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 控制属性
/// </summary>
public class MnControlProperty : MonoBehaviour
{
    public UnityEvent OkEvent;
    public UnityEvent BackEvent;

    public void SetCharacterControlNode()
    {
        MnSceneProperty.SceneNode.CharacterNode.IsControlNode = this;
    }
    public void RemoveCharacterControlNode()
    {
        if (MnSceneProperty.SceneNode.CharacterNode.IsControlNode == this)
        {
            MnSceneProperty.SceneNode.CharacterNode.IsControlNode = null;
        }

    }
    public void DownOk()
    {
        OkEvent.Invoke();
    }
    public void DownBack()
    {
        BackEvent.Invoke();
    }


    void Update()
    {

    }
}
