/*
 * Drives one monster as a per-frame state machine. Update dispatches on State to a handler
 * (IsSleep, IsIdel, IsMove, IsAttack, IsStun, IsDie), then counts down the attack cooldown and
 * refreshes the overhead HP bar. Handlers change state by starting the MonsterStateTo coroutine,
 * which sets the animator, the NavMeshAgent and the sound for the new state. A target is picked up
 * either by TargetManage's sight test or by PAttack when damage arrives, and the spawn point in
 * RootNode is told through its events on first aggro and on death. Nothing runs until NodeState is
 * assigned, which MnSceneProperty.CreateMonster does right after instantiating.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Events;

/// <summary>
/// Expects an Animator in MonsterAnimator, a NavMeshAgent on the same object, an AudioSource in
/// SoundNode and a UI transform with MnUIMonsterState in UiTran.
/// </summary>
public class MnMonsterProperty : MonoBehaviour {
    //怪物状态
    public enum MonsterState {
        Sleep,//睡眠状态
        Idel,
        Move,
        Attack,
        Stun,
        Die,
        /// <summary>
        /// MonsterStateTo sets this while it switches; Update has no handler for it.
        /// </summary>
        None
    }
    /// <summary>
    /// Assigned by MnSceneProperty.CreateMonster from MnMonsterNode.CopyNode. It supplies
    /// VisibleRan, AttackDis, AttackSpeed, Attack, Score, HpMax and TypeID. While it is null,
    /// Update does nothing.
    /// </summary>
    public MnMonsterNode NodeState;

    public Animator MonsterAnimator;
    public Transform Target;
    /// <summary>
    /// Last destination: the own position at Start, then a wander point or the target's position
    /// while chasing.
    /// </summary>
    public Vector3 TargetPos;

    /// <summary>
    /// The spawn point's StartState overwrites this default in CreateMonster.
    /// </summary>
    public MonsterState State = MonsterState.Sleep;
    //怪物HP
    public int Hp = 100;
    //头顶UI
    public Transform UiTran;
    //怪物生成点控制
    public MnPointCreateMonsterProperty RootNode;
    //怪物声音
    public AudioSource SoundNode;

    //随机移动
    private float RandomMoveTick = 0f;//随机移动计时
    /// <summary>
    /// Wait before the first wander move. After that it is re-rolled from RandomMoveTimeRange on
    /// each move.
    /// </summary>
    private float RandomMoveTime = 2f;//时间
    /// <summary>
    /// Min and max seconds between wander moves. The spawn point overwrites this on creation.
    /// </summary>
    public Vector2 RandomMoveTimeRange = new Vector2(3,20);
    /// <summary>
    /// Half-width of the square around the current position, on X and Z, in which wander points are
    /// picked.
    /// </summary>
    public float RandomMovePosRange = 2f;//位置范围
    /* 攻击状态 */
    private float AttackCD = 1f;
    /// <summary>
    /// Seconds since the current swing began. Damage lands past 0.6 and the swing ends past 0.8.
    /// AttackCD starts at 1, so a freshly spawned monster cannot swing in its first second.
    /// </summary>
    private float AttackTick = 0f;/* 攻击计时 */
    /// <summary>
    /// 0 means no swing, 1 means swinging before the hit, 2 means the hit is dealt and the
    /// animation is waiting to return to Idel.
    /// </summary>
    private int AttackState = 0; /* 攻击状态 */

    //怪物看到角色
    /* 射线检测 */
    private bool IsVisible(Transform fTarget) {
        // Eye and target points are both raised 1.5 units. The target point is always taken from
        // the scene's character. Any collider on the eye raycast mask between the two points
        // counts as blocking.
        Vector3 IsPos = transform.position + new Vector3(0f, 1.5f, 0f);
        Vector3 TargetPos = MnSceneProperty.SceneNode.CharacterNode.transform.position + new Vector3(0f, 1.5f, 0f);
        float fDis = Vector3.Distance(IsPos, TargetPos);
        // The ray is exactly as long as the distance, so colliders beyond the character don't
        // block it.
        if (Physics.Raycast(IsPos, TargetPos - IsPos, fDis, MnEyeRaycast.EyeRaycastNode.RaycastMask)) {
            return false;
        }
        return true;
    }
    //角色是否进入怪物视野
    private bool IsVisibleCharacter() {
        return IsVisibleCharacter(1f);
    }
    /// <summary>
    /// Runs cheap box checks first, then a sphere pushed forward, then the raycast. Example with
    /// VisibleRan 8 and multiple 1: the sphere centre is 2 units ahead with radius 6, so the
    /// monster sees up to 8 units in front but only 4 behind.
    /// </summary>
    private bool IsVisibleCharacter(float fDisMultiple) {
        if (MnSceneProperty.SceneNode.CharacterNode == null) {
            return false;
        }
        if (Mathf.Abs(MnSceneProperty.SceneNode.CharacterNode.transform.position.x - transform.position.x) > NodeState.VisibleRan * fDisMultiple) {
            return false;
        }
        // This second box test compares height (Y), not Z. Horizontal depth is limited only by the
        // sphere test below.
        if (Mathf.Abs(MnSceneProperty.SceneNode.CharacterNode.transform.position.y - transform.position.y) > NodeState.VisibleRan * fDisMultiple) {
            return false;
        }
        
        Vector3 IsPos = transform.position + transform.forward * NodeState.VisibleRan * fDisMultiple * 0.25f;
        float IsDis = NodeState.VisibleRan * fDisMultiple * 0.75f;
        if (Vector3.Distance(MnSceneProperty.SceneNode.CharacterNode.transform.position, IsPos) > IsDis) {
            return false;
        }

        if (IsVisible(MnSceneProperty.SceneNode.CharacterNode.transform) == false) {
            return false;
        }

        return true;
    }
    /// <summary>
    /// NodeState is set in the same frame as Instantiate, before Start runs, so the sleep sound can
    /// be resolved here.
    /// </summary>
    void Start () {
        TargetPos = transform.position;
        PlaySound(MnSoundManage.MonsterSoundType.Sleep);
    }
    /* 怪物声音 */
    void PlaySound(MnSoundManage.MonsterSoundType fType) {
        // Looks up the clip set for NodeState.TypeID. Sleep and Idel loop, and the others play
        // once. If NodeState is null or the type has no entry, the current sound is left
        // unchanged.
        AudioClip IsClip = null;
        bool IsLoop = false;
        if (NodeState != null) {
            if (MnSoundManage.SoundManageNode.MonsterSoundDictionary.ContainsKey(NodeState.TypeID)) {
                switch (fType) {
                    case MnSoundManage.MonsterSoundType.Sleep:
                        IsLoop = true;
                        IsClip = MnSoundManage.SoundManageNode.MonsterSoundDictionary[NodeState.TypeID].Sleep;
                        break;
                    case MnSoundManage.MonsterSoundType.Idel:
                        IsLoop = true;
                        IsClip = MnSoundManage.SoundManageNode.MonsterSoundDictionary[NodeState.TypeID].Idel;
                        break;
                    case MnSoundManage.MonsterSoundType.Move:
                        IsClip = MnSoundManage.SoundManageNode.MonsterSoundDictionary[NodeState.TypeID].Move;
                        break;
                    case MnSoundManage.MonsterSoundType.Attack:
                        IsClip = MnSoundManage.SoundManageNode.MonsterSoundDictionary[NodeState.TypeID].Attack;
                        break;
                    case MnSoundManage.MonsterSoundType.Die:
                        IsClip = MnSoundManage.SoundManageNode.MonsterSoundDictionary[NodeState.TypeID].Die;
                        break;
                    case MnSoundManage.MonsterSoundType.PAttack:
                        IsClip = MnSoundManage.SoundManageNode.MonsterSoundDictionary[NodeState.TypeID].PAttack;
                        break;
                    default:
                        break;
                }

                if (IsClip != null) {
                    SoundNode.clip = IsClip;
                    SoundNode.loop = IsLoop;
                    SoundNode.Play();
                } else {
                    // A missing clip stops the source instead of leaving the previous sound
                    // playing.
                    SoundNode.clip = IsClip;
                    SoundNode.Stop();
                }
            }
        }
        
    }
    //怪物被攻击
    public void PAttack(Transform IsTran,int Demage) {
        // Reached through MnSceneProperty.CreateDemage when this monster is hit. It is ignored
        // once Hp is at or below 0, so the death branch runs only once.
        if (Hp > 0) {
            MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Attack);
            PlaySound(MnSoundManage.MonsterSoundType.PAttack);
            // The spawn point's target event fires only on first aggro, but the attacker becomes
            // the target either way.
            if (Target == null) {
                RootNode.IsTargetEvent.Invoke();
            }
            // Example: Hp 30 and Demage 40 gives -10, which takes the death branch.
            Hp -= Demage;
            this.Target = IsTran;

            if (Hp <= 0) {
                //怪物死亡
                MnGameManager.GameNode.AddScore(NodeState.Score);
                MnNetManage.NetNode.ClientKillMonster();
                // StartCoroutine runs MonsterStateTo up to its first yield at once, so State is
                // already Die and the dead animation is set before the agent is disabled.
                StartCoroutine(MonsterStateTo(MonsterState.Die));
                if (GetComponent<NavMeshAgent>().enabled) {
                    this.GetComponent<NavMeshAgent>().ResetPath();
                }
                this.GetComponent<NavMeshAgent>().enabled = false;
                
                // The corpse is removed after 5 seconds. The spawn point's IsCharacter then
                // compares as null and its respawn timer can run again.
                Destroy(gameObject, 5);

                MnGameManager.GameNode.AddTaskCount(transform);
                PlaySound(MnSoundManage.MonsterSoundType.Die);
                RootNode.IsDieEvent.Invoke();
            } else {
                //没死亡 恢复状态
                if (GetComponent<NavMeshAgent>().enabled) {
                    this.GetComponent<NavMeshAgent>().ResetPath();
                }
                // After surviving a hit the monster goes to Idel. IsIdel then switches to Move on
                // the next frame because Target is now set.
                StartCoroutine(MonsterStateTo(MonsterState.Idel));
            }
        }
    }
    //怪物改变状态
    private IEnumerator MonsterStateTo(MonsterState fState) {
        // The whole switch body runs immediately on StartCoroutine. The trailing yield only ends
        // the coroutine a frame later.
        State = MonsterState.None;
        //状态开始切换
        switch (fState) {
            case MonsterState.Sleep:
                MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Sleep);
                PlaySound(MnSoundManage.MonsterSoundType.Sleep);
                break;
            case MonsterState.Idel:
                // Idel and Move re-enable the agent that IsSleep and death disable.
                this.GetComponent<NavMeshAgent>().enabled = true;
                this.GetComponent<NavMeshAgent>().ResetPath();
                PlaySound(MnSoundManage.MonsterSoundType.Idel);
                MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Idel);
                break;
            case MonsterState.Move:
                this.GetComponent<NavMeshAgent>().enabled = true;
                MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Move);
                PlaySound(MnSoundManage.MonsterSoundType.Move);
                break;
            case MonsterState.Attack:
                // Chasing stops here. IsAttack sets the attack animation separately for each
                // swing.
                this.GetComponent<NavMeshAgent>().ResetPath();
                MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Idel);
                break;
            // Stun changes nothing here; IsStun only keeps the agent still.
            case MonsterState.Stun:
                break;
            case MonsterState.Die:
                if (GetComponent<NavMeshAgent>().enabled) {
                    this.GetComponent<NavMeshAgent>().ResetPath();
                }
                MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Dead);
                break;
            default:
                break;
        }
        State = fState;
        yield return 0;
    }
    //状态方法
    private void IsSleep() {
        // Keeps the agent off every frame. Within this class, only a hit through PAttack moves a
        // sleeping monster to another state.
        GetComponent<NavMeshAgent>().enabled = false;
    }
    private void IsIdel() {
        // With a target the monster goes straight to Move. Otherwise it wanders and keeps looking
        // for the character.
        if (Target != null) {
            StartCoroutine(MonsterStateTo(MonsterState.Move));
        } else {
            TmpRandomMove();
            TargetManage();
        }
    }
    //随机移动
    private void TmpRandomMove() {
        // Uses unscaled time, so wandering continues when Time.timeScale changes.
        RandomMoveTick += Time.unscaledDeltaTime;
        if (RandomMoveTick > RandomMoveTime) {
            // Example: with range (3, 20), the next wait is picked between 3 and 20 seconds.
            RandomMoveTime = UnityEngine.Random.Range(RandomMoveTimeRange.x, RandomMoveTimeRange.y);
            RandomMoveTick = 0f;
            // With RandomMovePosRange 2, the point lies within ±2 on X and Z. Y is unchanged.
            Vector3 fRandomPos = transform.position + new Vector3(UnityEngine.Random.Range(-RandomMovePosRange, RandomMovePosRange), 0, UnityEngine.Random.Range(-RandomMovePosRange, RandomMovePosRange));
            TargetPos = fRandomPos;
            GetComponent<NavMeshAgent>().destination = fRandomPos;
            StartCoroutine(MonsterStateTo(MonsterState.Move));
        }
    }
    private void IsMove() {
        if (Target != null) {
            // The destination is re-set every frame so the monster follows a moving target.
            TargetPos = Target.position;
            GetComponent<NavMeshAgent>().destination = TargetPos;

            float IsDis = Vector3.Distance(transform.position, TargetPos);
            if (IsDis < NodeState.AttackDis) {
                StartCoroutine(MonsterStateTo(MonsterState.Attack));
            }
        } else {
            // Without a target, reaching the wander point (under 0.01 remaining) returns the
            // monster to Idel.
            if(GetComponent<NavMeshAgent>().remainingDistance < 0.01f) {
                StartCoroutine(MonsterStateTo(MonsterState.Idel));}
        }

        // The monster also looks for the character during a wander move, so a sighted player gives
        // it a target mid-move.
        TargetManage();
    }
    private void IsAttack() {
        if (GetComponent<NavMeshAgent>().enabled) {
            this.GetComponent<NavMeshAgent>().ResetPath();
        }

        if (Target == null) {
            return;
        }
        // Faces the target every frame. The direction keeps its Y component, so the monster also
        // pitches.
        transform.forward = Target.position - transform.position;
        // AttackCDTick clamps the cooldown to exactly 0, so a swing starts on the first frame it
        // is spent. Example: AttackSpeed 0.5 gives AttackCD 2, which is one swing every 2 seconds.
        if (AttackCD == 0) {
            MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Attack);
            PlaySound(MnSoundManage.MonsterSoundType.Attack);

            AttackState = 1;
            AttackTick = 0;
            if (NodeState.AttackSpeed > 0) {
                AttackCD = 1 / NodeState.AttackSpeed;
            }
        }
        if (AttackState > 0) {
            AttackTick += Time.unscaledDeltaTime;
            if (AttackState == 1 && AttackTick > 0.6f) {
                AttackState = 2;
                // The hit lands 0.6 s into the swing with multiplier 1. CreateDemage reads
                // NodeState.Attack for the amount.
                MnSceneProperty.SceneNode.CreateDemage(transform, Target, 1f);
            }
            if (AttackState == 2 && AttackTick > 0.8f) {
                AttackState = 0;
                MonsterAnimator.SetInteger("AniState", (int)MnCharacter.MnCharacterAniState.Idel);
            }
        }

        // Outside AttackDis the monster goes back to Move. IsAttack no longer runs there, so a
        // swing in progress makes no further progress until Attack is entered again.
        if (Vector3.Distance(transform.position, Target.position) > NodeState.AttackDis) {
            TargetPos = Target.position;
            StartCoroutine(MonsterStateTo(MonsterState.Move));
        }
    }
    private void IsStun() {
        if (GetComponent<NavMeshAgent>().enabled) {
            this.GetComponent<NavMeshAgent>().ResetPath();
        }
    }
    /// <summary>
    /// A dead monster stays in Die until Destroy removes it.
    /// </summary>
    private void IsDie() {
        
    }

    //CD控制
    private void AttackCDTick() {
        // Runs every frame in every state, so the cooldown may already be 0 when Attack is entered
        // and the first swing starts at once.
        if (AttackCD > 0) {
            AttackCD -= Time.unscaledDeltaTime;
        }else{
            AttackCD = 0;
        }
    }
    /* 角色追踪 */
    private void TargetManage() {
        // Targets are acquired only during Play. In any other game state the target is cleared on
        // every call.
        if (MnGameManager.GameNode.State == MnGameManager.MnGameState.Play) {
            if (Target == null) {
                if (IsVisibleCharacter()) {
                    this.Target = MnSceneProperty.SceneNode.CharacterNode.transform;
                    // Sight acquisition fires the spawn point's target event, just as a first hit
                    // does.
                    RootNode.IsTargetEvent.Invoke();
                }
            }
        } else {
            this.Target = null;
        }
    }
    //怪物头Ui
    private void MonsterUIManage() {
        // Shows the bar only while the player's eye ray hits a collider tagged AttackColl within
        // 10 units whose MnAttackCollProperty links to this monster. Every other case hides it.
        if (MnSceneProperty.SceneNode.CharacterNode != null) {
            if (MnEyeRaycast.EyeRaycastNode.TargetHit.transform != null) {
                if (MnEyeRaycast.EyeRaycastNode.TargetHit.distance < 10) {
                    if (MnEyeRaycast.EyeRaycastNode.TargetHit.transform.tag == "AttackColl") {
                        MnAttackCollProperty IsDemageCollNode = MnEyeRaycast.EyeRaycastNode.TargetHit.transform.GetComponent<MnAttackCollProperty>();
                        if (IsDemageCollNode.LinkTran == transform) {
                            UiTran.gameObject.SetActive(true);
                            UiTran.forward = transform.position - MnSceneProperty.SceneNode.CharacterNode.transform.position;
                            // 1f forces float division. Example: Hp 30 and HpMax 120 gives 0.25.
                            UiTran.GetComponent<MnUIMonsterState>().SetHp(1f * Hp / NodeState.HpMax);
                        } else {
                            UiTran.gameObject.SetActive(false);
                        }
                    } else {
                        UiTran.gameObject.SetActive(false);
                    }
                    
                } else {
                    UiTran.gameObject.SetActive(false);
                }
            } else {
                UiTran.gameObject.SetActive(false);
            }
        } else {
            UiTran.gameObject.SetActive(false);
        }
    }
	/// <summary>
	/// The state handler runs first, then the cooldown and the UI.
	/// </summary>
	void Update () {
	    if(NodeState != null){
            switch (State) {
                case MonsterState.Sleep:
                    IsSleep();
                    break;
                case MonsterState.Idel:
                    IsIdel();
                    break;
                case MonsterState.Move:
                    IsMove();
                    break;
                case MonsterState.Attack:
                    IsAttack();
                    break;
                case MonsterState.Stun:
                    IsStun();
                    break;
                case MonsterState.Die:
                    IsDie();
                    break;
                default:
                    break;
            }

            AttackCDTick();
            MonsterUIManage();
        }
	}
}
