/*
 * Drives the player character through two separate state machines: TranState for movement and
 * AniState for weapon actions. While the game state is Play, each Update runs the handler for both
 * states and then decides movement. Input methods such as OnAniAttack and OnAniReload only switch
 * states, and the handlers act on them in the next Update. EquipWeapon spawns a weapon prefab and
 * gives it a private copy of its table stats. PAttack applies damage and ResetCharacter restores
 * position and health, and both refresh the HP UI.
 */
using UnityEngine;

/// <summary>
/// 角色属性
/// </summary>
public class MnCharacterProperty : MonoBehaviour
{
    public enum TranStateType
    {
        Idel,//静止
        Move,//移动
        Stun,//眩晕
        Die,//死亡
    }
    public enum AniStateType
    {
        Idel,//待机
        Attack,//攻击
        Reload,//装载
    }

    //数据
    public MnUserNode NodeData = new MnUserNode();

    public Transform WeaponRootTran;
    public Transform UIRootTran;
    /// <summary>
    /// 角色状态
    /// </summary>
    public TranStateType TranState;
    /// <summary>
    /// 角色动作状态
    /// </summary>
    public AniStateType AniState;
    /// <summary>
    /// When this is set, attack input is passed to this node's DownOk instead of starting an
    /// attack.
    /// </summary>
    public MnControlProperty IsControlNode;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float IsMoveSpeed;
    /// <summary>
    /// 装备的武器
    /// </summary>
    [HideInInspector]
    public MnWeaponProperty WeaponNode;
    /// <summary>
    /// Hp
    /// </summary>
    public int Hp = 100;
    /// <summary>
    /// 移动方向
    /// </summary>
    public Vector3 MoveDirection = Vector3.forward;
    /// <summary>
    /// At most one run sound exists: it is created on entering Move and destroyed on Idel, Stun or
    /// Die.
    /// </summary>
    private GameObject RunSound;

    /// <summary>
    /// 装备武器
    /// </summary>
    /// <param name="fID"></param>
    public void EquipWeapon(string fID)
    {
        //卸载原武器
        if (WeaponNode != null)
        {
            //武器的销毁
            Destroy(WeaponNode.gameObject);
        }

        //装载
        GameObject WeaponPre = null;
        // An ID with no entry in the dictionary leaves WeaponPre null, and nothing is spawned.
        if (MnPrefabManage.PrefabNode.NodeDictionary.ContainsKey(fID))
        {
            WeaponPre = MnPrefabManage.PrefabNode.NodeDictionary[fID];
        }
        if (WeaponPre != null)
        {
            GameObject WeaponOjb = Instantiate(WeaponPre, WeaponRootTran.position, WeaponRootTran.rotation) as GameObject;
            WeaponOjb.transform.SetParent(WeaponRootTran);
            // If the ID has a prefab but no data entry, the weapon is spawned but WeaponNode and
            // the UI are not updated.
            if (MnGameData.DataNode.WeaponDictionary.ContainsKey(fID))
            {
                //武器属性
                WeaponNode = WeaponOjb.GetComponent<MnWeaponProperty>();
                //角色属性
                WeaponNode.IsCharacter = transform;
                //数据状态
                WeaponNode.NodeState = MnWeaponNode.CopyNode(MnGameData.DataNode.WeaponDictionary[fID]);
                //数据生效
                WeaponNode.Attack = WeaponNode.NodeState.Attack;
                // These stats come from NodeState, a copy made by CopyNode, so changing them never
                // alters the shared table entry.
                WeaponNode.AmmoInfinite = WeaponNode.NodeState.AmmoInfinite;
                // The current reserve starts full.
                WeaponNode.AmmoAllCountMax = WeaponNode.AmmoAllCount = WeaponNode.NodeState.AmmoAllCountMax;
                WeaponNode.AmmoOnceCountMax = WeaponNode.NodeState.AmmoOnceCountMax;
                WeaponNode.AttackSpeed = WeaponNode.NodeState.AttackSpeed;
                WeaponNode.ReloadTime = WeaponNode.NodeState.ReloadTime;
                //UI刷新
                MnSceneProperty.SceneNode.UIFightNode.ShowUIWeaponState(WeaponNode);
            }
        }
    }

    private void IsTranIdel()
    {
        if (RunSound != null)
        {
            Destroy(RunSound);
        }
    }
    private void IsTranMove()
    {
        if (RunSound == null)
        {
            RunSound = MnSoundManage.SoundManageNode.CreateSound(MnSoundManage.SoundManageNode.Run, transform, 0f);
        }
    }
    private void IsTranStun()
    {
        if (RunSound != null)
        {
            Destroy(RunSound);
        }
    }

    private void IsAniIdel()
    {
        // An empty magazine requests a reload on each idle frame. OnAniReload refuses when the
        // reserve is 0 or the state is not Idel.
        if (WeaponNode != null)
        {
            if (WeaponNode.AmmoOnceCount == 0)
            {
                //弹仓空了，就自动装弹
                OnAniReload();
            }
        }
    }
    private void IsAniAttack()
    {
        // Set again on every frame while AniState is Attack.
        WeaponNode.State = MnWeaponProperty.WeaponState.Attack;
    }
    public void SetUIHp()
    {
        //UI刷新
        MnSceneProperty.SceneNode.UIFightNode.HpCount.text = string.Empty + Hp;
        // The bar fills to at most 0.2: Hp 50 of HpMax 100 gives 0.2 × 50 / 100 = 0.1.
        MnSceneProperty.SceneNode.UIFightNode.HpLine.fillAmount = 0.2f * Hp / NodeData.HpMax;
    }
    /// <summary>
    /// 攻击
    /// </summary>
    /// <param name="fIsTran"></param>
    /// <param name="Demage"></param>
    public void PAttack(Transform fIsTran, int Demage)
    {
        MnSceneProperty.SceneNode.UIFightNode.PAttack(fIsTran);

        //扣血
        Hp -= Demage;
        //网络播报
        MnNetManage.NetNode.ClientPAttack();
        // Hp is clamped at 0. The Die state is handled by the state switch in the next Update.
        if (Hp <= 0)
        {
            Hp = 0;
            TranState = TranStateType.Die;
        }

        //刷新UI
        SetUIHp();
    }

    public void OnAniAttack()
    {
        // Without a control node, an attack starts only from Idel with a weapon equipped, so it
        // cannot interrupt a reload.
        if (IsControlNode == null)
        {
            if (WeaponNode != null)
            {
                if (AniState == AniStateType.Idel)
                {
                    AniState = AniStateType.Attack;
                }
            }
        }
        else
        {
            IsControlNode.DownOk();
        }
    }
    public void OffAniAttack()
    {
        if (WeaponNode != null)
        {
            if (AniState == AniStateType.Attack)
            {
                AniState = AniStateType.Idel;
                WeaponNode.State = MnWeaponProperty.WeaponState.Idel;
            }
        }
    }
    public void OnAniReload()
    {
        if (WeaponNode != null)
        {
            // A reload needs reserve ammo and a magazine that is not full, and it starts only from
            // Idel.
            if ((WeaponNode.AmmoAllCount > 0) && (WeaponNode.AmmoOnceCount < WeaponNode.AmmoOnceCountMax))
            {
                if (AniState == AniStateType.Idel)
                {
                    //装弹
                    WeaponNode.State = MnWeaponProperty.WeaponState.Reload;
                    AniState = AniStateType.Reload;
                    //装弹开始声音
                    MnSoundManage.SoundManageNode.CreateSound(MnSoundManage.SoundManageNode.ReloadStart, WeaponNode.transform, 1f);
                }
            }
        }
    }
    private void IsAniReload()
    {
        // Waits until WeaponNode.State is Idel again, then frees the action state for attacks and
        // reloads.
        if (WeaponNode.State == MnWeaponProperty.WeaponState.Idel)
        {
            AniState = AniStateType.Idel;
        }
    }


    public void SetPlayerMove()
    {
        //主角移动
        if (MnInputManager.MnInputNode.MoveDirection != Vector2.zero)
        {
            //移动状态
            TranState = TranStateType.Move;

            //方向
            Vector2 tSpeed = MnInputManager.MnInputNode.MoveDirection.normalized;

            // Input maps onto the XZ plane: (3, 4) normalizes to (0.6, 0.8) and moves the
            // character along (0.6, 0, 0.8) in local space, scaled by unscaled frame time.
            MoveDirection = new Vector3(tSpeed.x, 0, tSpeed.y);

            if (IsMoveSpeed != 0)
            {
                transform.Translate(MoveDirection * IsMoveSpeed * Time.unscaledDeltaTime);
            }
        }
        else
        {
            TranState = TranStateType.Idel;
        }
    }

    //角色死亡
    void IsDie()
    {
        // Setting Over stops the Play-only part of Update, so later frames no longer call this.
        MnGameManager.GameNode.State = MnGameManager.MnGameState.Over;
        AniState = AniStateType.Idel;
        WeaponNode.State = MnWeaponProperty.WeaponState.Idel;

        if (RunSound != null)
        {
            Destroy(RunSound);
        }

        //角度回正
        MnInputManager.MnInputNode.NeckPos = new Vector3(0.2f, 0.2f, 0f);
        MnInputManager.MnInputNode.NeckAngale = new Vector3(0, 0, -60);
        MnInputManager.MnInputNode.NeckOn = false;
    }

    /// <summary>
    /// 重置角色
    /// </summary>
    public void ResetCharacter()
    {
        //移除控制
        IsControlNode = null;
        // The NavMeshAgent is turned off while the transform is moved to StartPos and then turned
        // back on, so the agent starts from the new place.
        GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
        transform.position = MnSceneProperty.SceneNode.StartPos.transform.position;
        transform.rotation = MnSceneProperty.SceneNode.StartPos.transform.rotation;
        
        GetComponent<UnityEngine.NavMeshAgent>().enabled = true;
        //血量恢复
        Hp = NodeData.HpMax;
        SetUIHp();
    }

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        //状态死亡之前才有效
        if (MnGameManager.GameNode.State == MnGameManager.MnGameState.Play)
        {
            //角色状态
            switch (TranState)
            {
                case TranStateType.Idel: IsTranIdel(); break;
                case TranStateType.Move: IsTranMove(); break;
                case TranStateType.Stun: IsTranStun(); break;
                case TranStateType.Die: IsDie(); break;
            }
            //动作状态
            switch (AniState)
            {
                case AniStateType.Idel: IsAniIdel(); break;
                case AniStateType.Attack: IsAniAttack(); break;
                case AniStateType.Reload: IsAniReload(); break;
            }

            //判断属性
            if (TranState == TranStateType.Stun)
            {
                //眩晕时保持状态，不移动
            }
            else if (IsMoveSpeed > 0)
            {
                // This block rewrites TranState on every frame unless the character is stunned.
                // That is why a Die set by PAttack must be caught by the switch above first. With
                // IsMoveSpeed above 0, SetPlayerMove then picks Move or Idel from the input.
                TranState = TranStateType.Move;
                SetPlayerMove();
            }
            else
            {
                TranState = TranStateType.Idel;
            }
        }
        //End
    }

}
