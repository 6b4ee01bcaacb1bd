/*
 * Keeps five terrain tiles: the centre in SiteList[0] and neighbours 1 to 4 at +Z, +X, −Z and −X,
 * offset by SiteSize as set up in AddSitePosList. When triggered, it makes the neighbour the
 * character has walked into the new centre and destroys the other neighbours. The old centre
 * becomes the neighbour on the side the character came from, fresh tiles are instantiated for the
 * remaining sides, and the object moves to the new centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class MnSiteManageRandomLoad : MonoBehaviour {
    public static MnSiteManageRandomLoad SiteRandomLoadNode;

    public List<Transform> SiteList;
    private List<Vector3> AddSitePosList;
    public float SiteSize = 50f;
    void Awake() {
        SiteRandomLoadNode = this;
    }
    //创建场景
    private GameObject CreateSite(string fID, Vector3 fPos) {
        Object IsObj = Resources.Load("DaJiangShi/Node/Site/" + fID);
        if (IsObj != null) {
            GameObject IsGameObj = Instantiate(IsObj, fPos, Quaternion.identity) as GameObject;
            return IsGameObj;
        }
        return null;
    }

    //角色进入的位置
    private int GetCharacterIntoDirN() {
        // Checks +Z, +X, −Z, −X in that order against a third of SiteSize. Example: with SiteSize
        // 50, a character 20 units along +Z from the centre gives 1. Inside the middle third it
        // gives 0.
        Vector3 CharacterPos = MnSceneProperty.SceneNode.CharacterNode.transform.position;
        Vector3 SitePos = SiteList[0].position;
        Vector3 DirPos = CharacterPos - SitePos;
        if (DirPos.z > SiteSize / 3f) {
            return 1;
        }
        if (DirPos.x > SiteSize / 3f) {
            return 2;
        }
        if (DirPos.z < -SiteSize / 3f) {
            return 3;
        }
        if (DirPos.x < -SiteSize / 3f) {
            return 4;
        }
        return 0;

    }
    //怪物进入触发器过程 固定处理
    public void MonsterInToTrigger() {
        // Reparents the transform recorded in MnTriggerProperty.EnterTran under the current centre
        // tile.
        GetComponent<MnTriggerProperty>().EnterTran.SetParent(SiteList[0]);
    }

    //触发加载新场景
    public void TriggerLoadNewSite() {

        //获取角色进入方向
        int IsDir = GetCharacterIntoDirN();
        //缓存后场景
        Transform IsBackSite = SiteList[0];

        //获取前场景并释放后面场景的物体
        Transform IsAheadSite = null;
        // The neighbour matching IsDir is kept and all others are destroyed. With IsDir 0 none is
        // kept.
        for (int i = 1; i < SiteList.Count; i++) {
            if (i == IsDir) {
                IsAheadSite = SiteList[i];
            } else if(SiteList[i] != null) {
                Destroy(SiteList[i].gameObject);
            }
        }
        //缓存前场景
        Transform[] AddSiteList = new Transform[5];
        AddSiteList[0] = IsAheadSite;

        //派发场景
        int IsInceptN = IsDir + 2;
        // Gives the opposite side, wrapped into 1 to 4. Entering 1 puts the old centre at 3,
        // entering 2 puts it at 4, and entering 3 gives 5, which wraps to 1.
        if (IsInceptN > 4) {
            IsInceptN -= 4;
        }
        for (int i = 1; i < AddSiteList.Length; i++) {
            if (i == IsInceptN) {
                AddSiteList[i] = IsBackSite;
            } else {
                //在此创建场景
                string IsSite = "Site";
                // Builds "Site" followed by four zeros, so every new tile loads the same Resources
                // prefab.
                for (int j = 0; j < 4; j++) {
                    IsSite += "0";
                }
                // Each new tile is placed relative to the new centre using the offset at the same
                // index.
                AddSiteList[i] = CreateSite(IsSite, IsAheadSite.position + AddSitePosList[i]).transform;
            }
        }
        SiteList = new List<Transform>();
        SiteList.AddRange(AddSiteList);

        transform.position = SiteList[0].position;
    }
	void Start () {
        // Offset indices match the direction numbers. This must run before TriggerLoadNewSite.
        AddSitePosList = new List<Vector3>() { new Vector3(0, 0, 0), new Vector3(0, 0, SiteSize), new Vector3(SiteSize, 0, 0), new Vector3(0, 0, -SiteSize), new Vector3(-SiteSize, 0, 0) };
	}
	void Update () {
	    
	}
}
