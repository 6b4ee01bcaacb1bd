/// <summary>
/// Forces name boards on for match players who are near this collider. Each frame, Update walks the
/// match-player table of TearOfFamousBrandLogic and passes each player's transform, script and name
/// to PrcoessCollider. A single-side collider catches players behind its forward plane within
/// BackDistance. A box collider catches players inside an axis-aligned box of BoxColliderSize
/// centred on this object. A caught player within MIN_TEAR_DISTANCE of the chief player gets
/// ForceShowNameBoard set to true. A player who fails the side or box test is recorded as false in
/// a static table keyed by player name, and that table is shared by every instance.
/// </summary>
public class TOFBCollider : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Unknown draws no gizmo and makes no test.
    /// </summary>
    public enum ColliderType
    {
        CT_SingleSide = 0,
        CT_Box = 1,
        Unknown = 2,
    }

    /// <summary>
    /// Selects both the gizmo drawing and the test used in PrcoessCollider.
    /// </summary>
    public ColliderType colliderType;

    /// <summary>
    /// Cached in Start; the box test is skipped while this is null.
    /// </summary>
    private UnityEngine.MeshRenderer meshRenderer;

    // use for CT_SingleSide
    public float BackDistance = 100f;

    // use for CT_Box
    public UnityEngine.Vector3 BoxColliderSize = UnityEngine.Vector3.zero;

    //*****-------定义了方向的碰撞器内部记录角色进入状态（ISSUE-FIX: 由于玩家和NPC都会持有碰撞器，如果记在碰撞器则会混淆状态）-------*****
    static System.Collections.Hashtable htblPlayerColliderState = new System.Collections.Hashtable();
    /// <summary>
    /// One table for all TOFBCollider instances, keyed by player name; this class only ever writes
    /// false into it.
    /// </summary>
    public static System.Collections.Hashtable PlayerColliderState
    {
        get { return htblPlayerColliderState; }
    }

    //*****-------三维碰撞器Debug-------*****
    void OnDrawGizmos()
    {
        // The single-side case only sets a colour and draws nothing.
        switch (colliderType)
        {
            case ColliderType.CT_SingleSide:
                UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
                break;
            case ColliderType.CT_Box:
                // Setting Gizmos.matrix makes the cube draw at the object's pivot in local space,
                // so it follows the object's rotation and scale.
                UnityEngine.Gizmos.color = new UnityEngine.Color(0f, 1f, 0f, 0.5f);
                // 对需要正确绘制的gizmos物体，获取localToWorldMatrix属性
                UnityEngine.Gizmos.matrix = transform.localToWorldMatrix;
                // 用绘制的gizmos来取代正常的gameobject
                UnityEngine.Gizmos.DrawCube(UnityEngine.Vector3.zero, this.BoxColliderSize);
                // 与Gizmos.DrawCube相似，此函数可用来绘制线框
                UnityEngine.Gizmos.DrawWireCube(UnityEngine.Vector3.zero, this.BoxColliderSize);
                break;
            default: break;
        }
    }

    //*****-------初始化-------*****
    void Start()
    {
        // The box test depends on this component, so an object without a MeshRenderer never runs
        // that test.
        meshRenderer = GetComponent<UnityEngine.MeshRenderer>();
    }

    //*****-------逻辑-------*****
    void Update()
    {
        // The key is cast with `as string`, so a non-string key reaches PrcoessCollider as a null
        // name.
        System.Collections.IDictionaryEnumerator iter =
            GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.MatchPlayers.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Value != null)
            {
                GarviTor.Unit.TearOfFamousBrandLogic.TOFBMatchPlayerInfo playerInfo =
                    iter.Value as GarviTor.Unit.TearOfFamousBrandLogic.TOFBMatchPlayerInfo;
                if (playerInfo != null)
                {
                    this.PrcoessCollider(playerInfo.trans, playerInfo.TOFBScript, iter.Key as string);
                }
            }
        }
    }

    /// <summary>
    /// Returns at once for a player with no transform, so nothing is written for that player.
    /// </summary>
    private void PrcoessCollider(UnityEngine.Transform trans, TearOfFamousBrand script, string strPlayerName)
    {
        if (trans == null)
        {
            return;
        }

        switch (colliderType)
        {
            case ColliderType.CT_SingleSide:
            {
                // 计算夹角
                UnityEngine.Vector3 collidForward = transform.forward;
                UnityEngine.Vector3 collidToTarget = trans.position - transform.position;
                // An angle over 90 degrees puts the player behind the plane; a player straight
                // behind gives 180.
                float fAngle = UnityEngine.Vector3.Angle(collidForward, collidToTarget);

                TearOfFamousBrand tofb = script;
                if (tofb != null)
                {
                    if (fAngle > 90f) // 处理后方碰撞
                    {
                        // The plane passes through this object with its forward as the normal, so
                        // the absolute distance is how far behind the plane the player is. Someone
                        // 30 units behind passes when BackDistance is 100.
                        UnityEngine.Plane p = new UnityEngine.Plane(collidForward, transform.position);
                        float distance = UnityEngine.Mathf.Abs(p.GetDistanceToPoint(trans.position));
                        if (distance < this.BackDistance)
                        {
                            // With no chief player, nothing is forced on.
                            if (GarviTor.Game.Instance().CharacterManager.GetChiefPlayer() != null)
                            {
                                float fTearDistance = UnityEngine.Vector3.Distance(
                                    GarviTor.Game.Instance().CharacterManager.GetChiefPlayer().transform.position,
                                    trans.position);
                                if (fTearDistance < TearOfFamousBrand.MIN_TEAR_DISTANCE)
                                {
                                    tofb.ForceShowNameBoard = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached only for players in front of the plane; a player behind but
                        // beyond BackDistance gets no entry.
                        htblPlayerColliderState[strPlayerName] = false;
                    }
                }
            }
                break;
            case ColliderType.CT_Box:
                // Needs both the player's script and the cached MeshRenderer.
                if (script != null && meshRenderer != null)
                {
                    // 正常计算碰撞有问题，中心点错位，合理做法是重新计算外接矩形，现在采用不做损坏的改法
                    // 碰撞盒子和模型重合
                    UnityEngine.Bounds b = new UnityEngine.Bounds(transform.position, this.BoxColliderSize);
                    if (b.Contains(trans.position))
                    {
                        if (TearOfFamousBrand.GetChiefPlayerObject() != null)
                        {
                            float fTearDistance = UnityEngine.Vector3.Distance(
                                TearOfFamousBrand.GetChiefPlayerObject().transform.position, trans.position);
                            if (fTearDistance < TearOfFamousBrand.MIN_TEAR_DISTANCE)
                            {
                                script.ForceShowNameBoard = true;
                            }
                        }
                    }
                    else
                    {
                        // Any player outside the box is recorded as false.
                        htblPlayerColliderState[strPlayerName] = false;
                    }
                }
                break;
            default: break;
        }
    }
}
