/*
 * Gives a spawned prop a reference to its attack collider.
 */
using UnityEngine;

public class SydeNoPropProperty : MonoBehaviour
{
    public SydeNoAttackCollProperty AttackColl;
}
