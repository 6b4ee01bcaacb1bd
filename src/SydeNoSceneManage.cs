/*
 * Keeps the scene's registry of players and handles their visuals. Generated characters enter
 * PlayDictionary through the CharacterGenerator event, and SydeNoNetManage fills the three group
 * lists and each player's state. SetChangeModel switches a character between a visible body, a
 * hidden observer and a spawned prop. CreateAttack and CreatePAttack turn shot events into log
 * lines. CreateAttack and SetChangeModel resolve the local player's name to the
 * SydeNoUserController object rather than going through CharacterManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SydeNoSceneManage : MonoBehaviour
{
    public static SydeNoSceneManage SceneNode;

    /// <summary>
    /// Keyed by character name. Generation adds entries, and ServerSendSetGroup can add more.
    /// </summary>
    public Dictionary<string, SydeNoCharacterProperty> PlayDictionary = new Dictionary<string, SydeNoCharacterProperty>();
    public List<string> PlayGroup0List = new List<string>();
    public List<string> PlayGroup1List = new List<string>();
    public List<string> PlayGroup2List = new List<string>();

    private void Awake()
    {
        SceneNode = this;
    }

    public void CreateAttack(string InCharacterID, string TargetID)
    {
        GameObject InChObj = null;
        if (InCharacterID == GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
        {
            InChObj = SydeNoUserController.UserNode.gameObject;
        }
        else
        {
            InChObj = GarviTor.Game.Instance().CharacterManager.GetCharacter(InCharacterID);
        }
        // The shot line needs the shooter object and the hit line needs only the target object, so
        // either line can appear alone.
        if (InChObj != null)
        {
            SydeNoGameManage.GameNode.AddOutTexts(InCharacterID + " 开枪");
        }
        GameObject TarChObj = GarviTor.Game.Instance().CharacterManager.GetCharacter(TargetID);
        if (TarChObj != null)
        {
            SydeNoGameManage.GameNode.AddOutTexts(InCharacterID + " 击中 " + TargetID);
        }
    }
    public void CreatePAttack(string InCharacterID, int TargetHp)
    {
        GameObject InChObj = GarviTor.Game.Instance().CharacterManager.GetCharacter(InCharacterID);
        // Hp is replaced with the server's value, not reduced locally.
        SydeNoUserController.UserNode.UserCharacterNode.State.Hp = TargetHp;
        SydeNoGameManage.GameNode.AddOutTexts("被 " + InCharacterID + " 击中,生命 " + TargetHp);
    }

    GameObject CreateCharacterProp(Transform fPoint, SydeNoCharacterProperty.CharacterType fCharacterType)
    {
        GameObject retObj = null;
        // The prefab name comes from the enum member's name, so each prop type needs a NodeList
        // prefab named "Prop_" followed by that member name.
        string RefCharacterID = "Prop_" + fCharacterType.ToString(); //预设名字
        if (SydeNoPrefabManage.PrefabNode.NodeDictionary.ContainsKey(RefCharacterID))
        {
            retObj = SydeNoPrefabManage.PrefabNode.NodeDictionary[RefCharacterID];
        }
        if (retObj != null)
        {
            GameObject NewCharacterObj = Instantiate(retObj, fPoint.position, fPoint.rotation) as GameObject; ;
            // After parenting, the local pose is reset, so the prop sits exactly on fPoint and
            // follows it.
            NewCharacterObj.transform.SetParent(fPoint.transform);
            NewCharacterObj.transform.localPosition = Vector3.zero;
            NewCharacterObj.transform.localRotation = Quaternion.identity;
            return NewCharacterObj;
        }
        // Returns null when no prefab matches; SetChangeModel then leaves the character with no
        // prop.
        return null;
    }

    public void SetChangeModel(string InCharacterID, SydeNoCharacterProperty.CharacterType ReceiveType)
    {
        //查找玩家
        GameObject InChObj = null;
        bool IsChief = false;
        if (InCharacterID == GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
        {
            IsChief = true;
            InChObj = SydeNoUserController.UserNode.gameObject;
        }
        else
        {
            IsChief = false;
            InChObj = GarviTor.Game.Instance().CharacterManager.GetCharacter(InCharacterID);
        }

        //变化对应的模型
        if (InChObj != null)
        {
            //设置属性
            if (InChObj.GetComponent<SydeNoCharacterProperty>() != null)
            {
                // Type is set before any visual change, so OnBnOk acts on the new type even when
                // the prop prefab is missing.
                InChObj.GetComponent<SydeNoCharacterProperty>().State.Type = ReceiveType;
            }
            //销毁原来的道具
            SydeNoPropProperty OldPropProperty = InChObj.GetComponent<SydeNoCharacterProperty>().CharacterPropNode;
            if (OldPropProperty != null)
            {
                Destroy(OldPropProperty.gameObject);
            }

            // Character shows the body, or for the local player turns sync back on. Observer hides
            // the body, or gives the local player first-person view and stops sync. Any other type
            // spawns a prop and hides the body.
            if (ReceiveType == SydeNoCharacterProperty.CharacterType.Character)
            {
                if (IsChief)
                {
                    InChObj.GetComponent<ChiefRoleController>().SendSyncMessage = true;
                }
                else
                {
                    if (InChObj.GetComponent<SkinnedMeshRenderer>() != null)
                    {
                        InChObj.GetComponent<SkinnedMeshRenderer>().enabled = true;
                    }
                }
            }
            else if (ReceiveType == SydeNoCharacterProperty.CharacterType.Observer)
            {
                if (IsChief)
                {
                    SydeNoCameraProperty.CameraNode.SetCameraType(SydeNoCameraProperty.CameraType.FPS, true); //第一视角
                    InChObj.GetComponent<ChiefRoleController>().SendSyncMessage = false;
                }
                else
                {

                    if (InChObj.GetComponent<SkinnedMeshRenderer>() != null)
                    {
                        InChObj.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    }
                }
            }
            else
            {
                GameObject NewCharacterObj = CreateCharacterProp(InChObj.transform, ReceiveType);
                if (NewCharacterObj != null)
                {
                    InChObj.GetComponent<SydeNoCharacterProperty>().CharacterPropNode = NewCharacterObj.GetComponent<SydeNoPropProperty>();

                    //附着对象
                    SydeNoAttackCollProperty NewColl = NewCharacterObj.GetComponent<SydeNoPropProperty>().AttackColl;
                    // Pointing the collider back at the character lets Attack read the hit
                    // player's name from LinkTran.
                    NewColl.LinkTran = InChObj.transform;
                    if (IsChief)
                    {
                        InChObj.GetComponent<SydeNoCharacterProperty>().CharacterPropNode = NewCharacterObj.GetComponent<SydeNoPropProperty>();
                        // As a prop, the local player views from third person and keeps sending
                        // position sync.
                        SydeNoCameraProperty.CameraNode.SetCameraType(SydeNoCameraProperty.CameraType.TPS, false); //TPS摄像头
                        InChObj.GetComponent<ChiefRoleController>().SendSyncMessage = true;
                    }
                    else
                    {
                        if (InChObj.GetComponent<SkinnedMeshRenderer>() != null)
                        {
                            InChObj.GetComponent<SkinnedMeshRenderer>().enabled = false;
                        }
                    }
                }
            }
        }
    }

    public void InitialiseCharacterInfo()
    {
        // Only characters generated after this call are registered. OnDestroy removes the handler
        // from this static event.
        CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;
    }

    void HandleOnGenerateCharacterDone(GameObject g, bool b)
    {
        g.AddComponent<SydeNoCharacterProperty>();

        Animator CharacterAnimator = g.GetComponent<Animator>();

        SydeNoCharacterProperty.CharacterNode DataNode = new SydeNoCharacterProperty.CharacterNode();
        DataNode.Name = g.name;
        DataNode.Gender = 0;
        // Gender stays 0 unless an animator with a controller is present and that controller's
        // name differs from the literal here; then it is 1.
        if ((CharacterAnimator != null) && (CharacterAnimator.runtimeAnimatorController != null) && (CharacterAnimator.runtimeAnimatorController.name != "Mormal_Male"))
        {
            DataNode.Gender = 1;
        }

         SydeNoCharacterProperty InCharacterProperty = g.GetComponent<SydeNoCharacterProperty>();
         InCharacterProperty.State = DataNode;

         // The generated controller is then replaced by the male or female controller from
         // SydeNoPrefabManage.
         if (DataNode.Gender == 0)
         {
             CharacterAnimator.runtimeAnimatorController = SydeNoPrefabManage.PrefabNode.Animator_M;
         }
         else if (DataNode.Gender == 1)
         {
             CharacterAnimator.runtimeAnimatorController = SydeNoPrefabManage.PrefabNode.Animator_F;
         }


         //腰部挂点
         Transform Point = g.transform.FindChild("WeaponRoot");
         InCharacterProperty.WeaponRootPoint = Point;

        //添加属性
        if (PlayDictionary.ContainsKey(g.name))
        {
            PlayDictionary[g.name] = InCharacterProperty;
        }
        else
        {
            PlayDictionary.Add(g.name, InCharacterProperty);
        }
    }

    void OnDestroy()
    {
        CharacterGenerator.EvnOnGenerateCharacterDone -= HandleOnGenerateCharacterDone;
    }
}
