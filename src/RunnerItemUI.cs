/*
 * Pairs an item type with the sprite that displays it.
 */
using UnityEngine;

public class RunnerItemUI : MonoBehaviour
{
    public Item.TypeItem itemType;
    public UISprite sprite;
}
