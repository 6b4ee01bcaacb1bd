/*
 * A spawn point that keeps at most one live monster and respawns it after a delay, using up to
 * CreateCount spawns per reset. Update counts TickTime up while the point is on and empty. Once
 * TickTime reaches RenewTime, it checks CanCreate and starts CreateMonster, which asks
 * MnSceneProperty to instantiate the monster. On Start, a point copies its settings and events
 * onto each child transform and adds the component where it is missing, so a group shares one
 * configuration.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class MnPointCreateMonsterProperty : MonoBehaviour {
    /// <summary>
    /// Spawning runs only while this is true. Start calls ResetKey, which clears it, so a point
    /// stays idle until OnKey.
    /// </summary>
    [HideInInspector]
    public bool IsOn = true;

    //怪物身份
    public string ID;
    /// <summary>
    /// The live monster from this point. It compares as null after Destroy, which lets the timer
    /// restart.
    /// </summary>
    [HideInInspector]
    public Transform IsCharacter;

    //生成计时器控制
    private float TickTime;
    /// <summary>
    /// Initial state given to each spawned monster.
    /// </summary>
    public MnMonsterProperty.MonsterState StartState;
    public float RenewTime;
    /// <summary>
    /// The player must be at least this far away for a spawn to happen.
    /// </summary>
    public float RenewDistance;

    //初始化点状态
    public bool IsTarget;

    //生成数量
    public int CreateCount;

    //触发事件
    public UnityEvent IsTargetEvent;
    /// <summary>
    /// The monster invokes these: IsTargetEvent on aggro, IsDieEvent on death. After Start,
    /// children hold the same event objects as the parent.
    /// </summary>
    public UnityEvent IsDieEvent;

    //生成计数器
    private int IsCount;

    //随机移动
    public Vector2 RandomMoveTimeRange = new Vector2(3, 20);
    public float RandomMovePosRange = 2f;

    /// <summary>
    /// When true, the point spawns only if it is not in front of the player.
    /// </summary>
    public bool IsBehind = true;

    //外部调用开关
    public void OnKey() {
        // Switches on this point and its direct children. OffKey affects only this point.
        IsOn = true;
        foreach (Transform item in transform) {
            MnPointCreateMonsterProperty IsPoint = item.GetComponent<MnPointCreateMonsterProperty>();
            if (IsPoint != null) {
                IsPoint.IsOn = IsOn;
            }
        }
    }
    public void OffKey() {
        IsOn = false;
    }
    //重置参数
    public void ResetKey() {
        OffKey();
        // Setting TickTime to RenewTime makes the next Update go straight to the spawn check once
        // the point is on. IsCount is refilled at the same time.
        TickTime = RenewTime;
        IsCount = CreateCount;
    }
    //生成怪物方法
    private IEnumerator CreateMonster(){
        // Runs one frame after the check. The count drops even when CreateMonster returns null, so
        // a missing ID or prefab still uses up a spawn.
        yield return 0;
        if (IsCharacter == null) {
            GameObject NewCharacter = MnSceneProperty.SceneNode.CreateMonster(this);
            if (NewCharacter != null) {
                IsCharacter = NewCharacter.transform;
            }
            IsCount--;
        }
    }

	void Start () {
        ResetKey();
        // The values are copied only here, so later changes on the parent do not reach the
        // children.
        foreach (Transform item in transform) {
            if (item.GetComponent<MnPointCreateMonsterProperty>() == null) {
                item.gameObject.AddComponent<MnPointCreateMonsterProperty>();
            }
            item.GetComponent<MnPointCreateMonsterProperty>().RenewTime = RenewTime;
            item.GetComponent<MnPointCreateMonsterProperty>().RenewDistance = RenewDistance;
            item.GetComponent<MnPointCreateMonsterProperty>().CreateCount = CreateCount;
            item.GetComponent<MnPointCreateMonsterProperty>().IsTargetEvent = IsTargetEvent;
            item.GetComponent<MnPointCreateMonsterProperty>().IsDieEvent = IsDieEvent;

            item.GetComponent<MnPointCreateMonsterProperty>().IsBehind = IsBehind;

            item.GetComponent<MnPointCreateMonsterProperty>().IsTarget = IsTarget;
            item.GetComponent<MnPointCreateMonsterProperty>().StartState = StartState;
            item.GetComponent<MnPointCreateMonsterProperty>().RandomMovePosRange = RandomMovePosRange;
            item.GetComponent<MnPointCreateMonsterProperty>().RandomMoveTimeRange = RandomMoveTimeRange;
        }
	}
    /// <summary>
    /// Example: with RenewDistance 15, a point 10 units from the player is skipped.
    /// </summary>
    private bool CanCreate() {
        if (IsCount <= 0) {
            return false;
        }
        if (IsBehind == true) {
            // In the player's local space, z > 0 means the point is in front of the player's
            // facing.
            if(MnSceneProperty.SceneNode.CharacterNode.transform.InverseTransformPoint(transform.position).z > 0){
                return false;
            }
        }
        if (Vector3.Distance(MnSceneProperty.SceneNode.CharacterNode.transform.position, transform.position) < RenewDistance) {
            return false;
        }
        return true;
    }
	/// <summary>
	/// The timer advances only while spawns remain. After any check TickTime returns to 0, so a
	/// failed check waits a full RenewTime before the next try.
	/// </summary>
	void Update () {
        if (IsOn && IsCharacter == null) {
            if (TickTime < RenewTime) {
                if (IsCount > 0) {
                    TickTime += Time.unscaledDeltaTime;
                }
            } else {
                TickTime = 0;
                if (CanCreate()) {
                    StartCoroutine(CreateMonster());
                }
            }
        }
        
	}
}
