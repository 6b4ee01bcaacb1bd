// Stands in for the endless-runner kit's `Item` (a pickup or obstacle on the track) and its TypeItem kinds.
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
}
