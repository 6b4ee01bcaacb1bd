/*
 * Plain data classes for game content: a user record, a shared base with TypeID and TypeName, and
 * weapon, monster, prop and task records with default stats. The weapon, monster and task classes
 * each have a static CopyNode. It returns a new instance with every field copied, or null for null
 * input. This lets a live object change its own values without touching a shared table entry, and
 * MnCharacterProperty.EquipWeapon uses the weapon copy this way.
 */
using UnityEngine;

/// <summary>
/// 一个网络用户数据节点
/// </summary>
public class MnUserNode
{
    public string UserID;
    public string UserName;
    public int Rank;
    /// <summary>
    /// Upper bound for the character's Hp. ResetCharacter restores Hp to this value and the HP bar
    /// divides by it, so it must not be 0.
    /// </summary>
    public int HpMax;
    public float MoveSpeed = 3.5f;
    public string WeaponID;
    public string TaskID;
    public int Score;
}



/// <summary>
/// 通用类节点
/// </summary>
public class MnNodeClass
{
    public string TypeID;
    public string TypeName;
}


/// <summary>
/// 武器数据节点
/// </summary>
public class MnWeaponNode : MnNodeClass
{
    //子弹ID
    public string AmmoID;
    public int Attack = 20;

    public bool AmmoInfinite = true;
    /// <summary>
    /// Starting reserve ammo: EquipWeapon sets both AmmoAllCountMax and the current AmmoAllCount to
    /// this value.
    /// </summary>
    public int AmmoAllCountMax = 120;
    public int AmmoOnceCountMax = 20;
    public float AttackSpeed = 4f;//射速
    public float ReloadTime = 1; //换子弹时间

    public static MnWeaponNode CopyNode(MnWeaponNode fNode)
    {
        if (fNode != null)
        {
            return new MnWeaponNode()
            { 
                TypeID = fNode.TypeID,
                TypeName = fNode.TypeName,
                AmmoID = fNode.AmmoID,
                Attack = fNode.Attack,
                AmmoInfinite = fNode.AmmoInfinite,
                AmmoAllCountMax = fNode.AmmoAllCountMax,
                AmmoOnceCountMax = fNode.AmmoOnceCountMax,
                AttackSpeed = fNode.AttackSpeed,
                ReloadTime = fNode.ReloadTime,
            };
        }
        else
        {
            return null;
        }
    }

}

/// <summary>
/// 怪物节点
/// </summary>
public class MnMonsterNode : MnNodeClass
{
    public int HpMax = 100;
    public float Speed = 2f;
    public int Attack = 10;
    public float AttackDis = 1f;
    public float AttackSpeed = 1f;
    public float VisibleRan = 4f;
    //分值
    public int Score = 1;


    public static MnMonsterNode CopyNode(MnMonsterNode fNode)
    {
        if (fNode != null)
        {
            return new MnMonsterNode()
            {
                TypeID = fNode.TypeID,
                TypeName = fNode.TypeName,
                HpMax = fNode.HpMax,
                Speed = fNode.Speed,
                Attack = fNode.Attack,
                AttackDis = fNode.AttackDis,
                AttackSpeed = fNode.AttackSpeed,
                VisibleRan = fNode.VisibleRan,
                Score = fNode.Score,
            };
        }
        else
        {
            return null;
        }
    }


}

/// <summary>
/// 道具节点
/// </summary>
public class MnPropNode : MnNodeClass
{

}

/// <summary>
/// 任务节点
/// </summary>
public class MnTaskNode : MnNodeClass
{
    //属性类型
    public string TaskType; //"Range|Time"

    //范围
    public int Count;
    //目标
    public string Target;
    //时间
    public float LimitTime;
    //下一个ID
    public string NextID;
    /// <summary>
    /// Progress counters. CopyNode copies them too, so a copy starts with the source's progress.
    /// </summary>
    public int IsCount = 0;
    public float IsTime = 0;

    public static MnTaskNode CopyNode(MnTaskNode fNode)
    {
        if (fNode != null)
        {
            return new MnTaskNode()
            {
                TypeID = fNode.TypeID,
                TypeName = fNode.TypeName,
                TaskType = fNode.TaskType,
                Count = fNode.Count,
                Target =  fNode.Target,
                LimitTime =  fNode.LimitTime,
                NextID = fNode.NextID,
                IsCount = fNode.IsCount,
                IsTime = fNode.IsTime,
            };
        }
        else
        {
            return null;
        }
    }

}
