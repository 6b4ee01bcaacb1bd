// Stands in for the endless-runner kit's `Item` (a pickup or obstacle on the track, met by the runner) and its TypeItem kinds.
using UnityEngine;

public partial class Item : MonoBehaviour
{
    /// <summary>
    /// Kinds in the kit's order (serialized as int by RunnerItemUI.itemType).
    /// </summary>
    public enum TypeItem
    {
        Null, Coin, Obstacle, Obstacle_Roll, ItemJump, ItemSprint, ItemMagnet, ItemMultiply
    }

    public TypeItem typeItem;

    /// <summary>
    /// The runner (Controller) going through: a coin adds 1, an obstacle takes a life and stays, a
    /// power-up starts its full time and raises its get flag; coins and power-ups are taken away.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Controller runner = other.GetComponent<Controller>();
        GameAttribute attribute = GameAttribute.gameAttribute;
        if (runner == null || attribute == null || !runner.running)
        {
            return;
        }
        switch (typeItem)
        {
            case TypeItem.Coin:
                attribute.coin++;
                break;
            case TypeItem.Obstacle:
            case TypeItem.Obstacle_Roll:
                attribute.life--;
                return;
            case TypeItem.ItemJump:
                runner.timeJump = runner.doubleJumpLimitTime;
                runner.getJump = true;
                break;
            case TypeItem.ItemSprint:
                runner.timeSprint = runner.sprintLimitTime;
                runner.getSprint = true;
                break;
            case TypeItem.ItemMagnet:
                runner.timeMagnet = runner.magnetLimitTime;
                runner.getMagnet = true;
                break;
            case TypeItem.ItemMultiply:
                runner.timeMultiply = runner.multiplyLimitTime;
                runner.getMultiply = true;
                break;
            default:
                return;
        }
        gameObject.SetActive(false);
    }
}
