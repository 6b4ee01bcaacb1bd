/*
 * A scene-wide singleton, set in Awake and reached through SceneNode. It instantiates monsters for
 * spawn points from the data and prefab tables and routes damage between player and monsters by
 * tag. It resets the scene by resetting the character and the spawn points under MonsterPointsObj,
 * destroying every Monster-tagged object, and returning input and game state to Ready. It also
 * builds UI under the character's UI root from Resources.
 */
using UnityEngine;

public class MnSceneProperty : MonoBehaviour {
    public static MnSceneProperty SceneNode;
    public Transform MonsterPointsObj;

    public MnCharacterProperty CharacterNode;
    public MnUIFightProperty UIFightNode;

    public Transform StartPos;
 
    void Awake() {
        SceneNode = this;
    }
    //场景怪物创建
    public GameObject CreateMonster(MnPointCreateMonsterProperty fPoint) {
        // Returns null if the point is null, its ID has no data entry, or the entry's TypeID has
        // no prefab. The prefab must carry MnMonsterProperty and NavMeshAgent.
        if (fPoint != null) {
            if (MnGameData.DataNode.MonsterDictionary.ContainsKey(fPoint.ID)) {
                MnMonsterNode IsMonsterNode = MnGameData.DataNode.MonsterDictionary[fPoint.ID];
                GameObject IsGameObj = null;
                if (MnPrefabManage.PrefabNode.NodeDictionary.ContainsKey(IsMonsterNode.TypeID)) {
                    IsGameObj = MnPrefabManage.PrefabNode.NodeDictionary[IsMonsterNode.TypeID];
                }
                if (IsGameObj != null) {
                    GameObject NewMonter = Instantiate(IsGameObj, fPoint.transform.position, fPoint.transform.rotation) as GameObject;
                    // These fields are set before the monster's Start, so its sleep sound already
                    // sees NodeState.
                    NewMonter.GetComponent<MnMonsterProperty>().NodeState = MnMonsterNode.CopyNode(IsMonsterNode);
                    NewMonter.GetComponent<MnMonsterProperty>().Hp = IsMonsterNode.HpMax;
                    NewMonter.GetComponent<NavMeshAgent>().speed = IsMonsterNode.Speed;
                    NewMonter.transform.SetParent(fPoint.transform);
                    NewMonter.GetComponent<MnMonsterProperty>().RootNode = fPoint;
                    NewMonter.GetComponent<MnMonsterProperty>().State = fPoint.StartState;
                    NewMonter.GetComponent<MnMonsterProperty>().RandomMovePosRange = fPoint.RandomMovePosRange;
                    NewMonter.GetComponent<MnMonsterProperty>().RandomMoveTimeRange = fPoint.RandomMoveTimeRange;
                    if (fPoint.IsTarget) {
                        // A monster from an IsTarget point starts with the character as its target
                        // and chases at once.
                        NewMonter.GetComponent<MnMonsterProperty>().Target = MnSceneProperty.SceneNode.CharacterNode.transform;
                    }
                    return NewMonter;
                }
                return null;
            }
            return null;
        }
        return null;
    }
    //场景创建角色状态UI
    public GameObject CreateUI(string fUIID) {
        // Loads by Resources path and parents the instance under CharacterNode.UIRootTran at its
        // pose. Returns null if either is missing.
        Transform IsTran = CharacterNode.UIRootTran;
        Object IsObj = Resources.Load(fUIID);
        if (IsObj != null && IsTran != null) {
            GameObject IsGameObj = Instantiate(IsObj, IsTran.transform.position, IsTran.transform.rotation) as GameObject;
            IsGameObj.transform.SetParent(IsTran);
            return IsGameObj;
        }
        return null;
    }
    //场景攻击
    public void CreateDemage(Transform fIn,Transform fTo, float fMultiple) {
        //计算伤害
        int Demage = 0;
        // Damage comes from the player's weapon Attack or the monster's NodeState.Attack, times
        // fMultiple, rounded. Example: 12 × 1.5 gives 18. Any other tag gives 0.
        if (fIn != null) {
            if (fIn.tag == "Player") {
                MnWeaponProperty IsWeapon = fIn.GetComponent<MnCharacterProperty>().WeaponNode;
                if (IsWeapon != null) {
                    Demage = Mathf.RoundToInt(IsWeapon.Attack*fMultiple);
                }
            }
            if (fIn.tag == "Monster") {
                Demage = Mathf.RoundToInt(fIn.GetComponent<MnMonsterProperty>().NodeState.Attack * fMultiple);
            }
        }
        //接收伤害
        if (fTo != null) {
            // The receiver takes damage only while its Hp is above 0. A multiplier above 1 against
            // a monster also adds 10 score.
            if (fTo.tag == "Player") {
                if (fTo.GetComponent<MnCharacterProperty>().Hp > 0) {
                    fTo.GetComponent<MnCharacterProperty>().PAttack(fIn, Demage);
                }
            }
            if (fTo.tag == "Monster") {
                if (fTo.GetComponent<MnMonsterProperty>().Hp > 0) {
                    fTo.GetComponent<MnMonsterProperty>().PAttack(fIn, Demage);
                    if (fMultiple > 1f) {
                        MnGameManager.GameNode.AddScore(10);
                    }
                }
            }
        }
    }
    //场景消灭怪物
    public void RemoveAllMonster() {
        GameObject[] MonsterList = GameObject.FindGameObjectsWithTag("Monster");
        foreach (GameObject item in MonsterList) {
            Destroy(item);
        }
    }
    //场景重置
    public void ResetScene() {
        CharacterNode.ResetCharacter();
        //触发所有生成怪物点
        foreach (Transform item in MonsterPointsObj) {
            // Resets points directly under MonsterPointsObj and one level below. ResetKey switches
            // each one off, so spawning waits for OnKey.
            MnPointCreateMonsterProperty IsPoint = item.GetComponent<MnPointCreateMonsterProperty>();
            if (IsPoint != null) {
                IsPoint.ResetKey();
            }
            foreach (Transform Tran in item) {
                IsPoint = Tran.GetComponent<MnPointCreateMonsterProperty>();
                if (IsPoint != null) {
                    IsPoint.ResetKey();
                }
            }
        }
        RemoveAllMonster();

        MnInputManager.MnInputNode.NeckOn = true;
        MnInputManager.MnInputNode.MoveOn = true;
        MnInputManager.MnInputNode.PlayerNeckObj.localPosition = new Vector3(0f,1.6f, 0f);
        MnInputManager.MnInputNode.PlayerNeckObj.localEulerAngles = new Vector3(0f, 0f, 0f);
        MnGameManager.GameNode.State = MnGameManager.MnGameState.Ready;
        MnInputManager.MnInputNode.AddOutTexts("游戏已重置");
    }
    //添加场景打印
    public void AddOutTexts(string fText) {
        // Skips the text when the stored hint-text entry is null or lacks MnUI_HintText.
        if (MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_HintText] != null) {
            if (MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_HintText].GetComponent<MnUI_HintText>() != null) {
                MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_HintText].GetComponent<MnUI_HintText>().AddText(fText);
            }
        }
    }
	void Start () {
	
	}
	void Update () {
	
	}
}
