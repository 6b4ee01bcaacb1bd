/*
 * Keeps a single UI manager that lasts across scene loads. It loads all UI prefabs at startup,
 * creates each UI the first time it is opened, and reuses it after that. Opened UIs are placed at
 * a head anchor, a body anchor or a caller-given transform. UIs whose operationType is not None
 * form a stack in ShowingUIs with the top first. Only the top can be closed normally, and each
 * open or close sets the camera input mode, player movement and game state for the new top. The
 * first stacked UI saves the game state and controller selection, and closing the last one
 * restores them. All UIs are parked under this object before a scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Manager;

namespace GarviTor.UI
{
    /// <summary>
    /// UI管理器提供源控制和管理UI
    /// 管理UI一些操作，比如打开关闭UI，UI相关控制等方法等等
    /// 负责每一个UI的显示和隐藏
    /// </summary>
    public class UIController : MonoBehaviour
    {
        /// <summary>
        /// 管理所有UI
        /// </summary>
        private Hashtable uiData = new Hashtable();
        /// <summary>
        /// UI映射表，用来查找哪个UI的预设件
        /// </summary>
        private Hashtable uiPrefabTable = new Hashtable();

        /// <summary>
        /// Returns the live table itself, so changes made by callers alter the controller's cache.
        /// </summary>
        public Hashtable UITables
        {
            get { return uiData; }
        }

        /// <summary>
        /// 是否包含某个UI
        /// </summary>
        /// <param name="type">UI的类型</param>
        /// <returns></returns>
        public bool ContainUI(UIType type)
        {
            // A type counts as contained only if it has an entry and that entry is not null.
            if (uiData.ContainsKey(type) && uiData[type] != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取对应类型的UI脚本
        /// </summary>
        public UIBase GetUI(UIType type)
        {
            if (!ContainUI(type))
            {
                return null;
            }

            return uiData[type] as UIBase;
        }

        /// <summary>
        /// Head anchor, filled by OnLevelWasLoaded from HeadController.uiPos. Head and Unknown UIs
        /// are parented to it.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// UI显示位置的物体
        /// </summary>
        public Transform m_transUIPos;
        /// <summary>
        /// Body anchor. Body UIs copy its pose but are parented to the Player object, not to the
        /// anchor.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 身上的UI显示位置的物体
        /// </summary>
        public Transform m_transUIPosBody;

        /// <summary>
        /// 当前正在使用的UI
        /// </summary>
        private UIBase currentUseUI;
        /// <summary>
        /// UI摄像机
        /// </summary>
        private UICamera m_Camera;
        /// <summary>
        /// 打开UI前选择的对象
        /// </summary>
        private GameObject lastSelectObject;
        /// <summary>
        /// Holds only UIs whose operationType is not None. currentUseUI always points at First
        /// while the list is not empty.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 正在显示的UI，最上层的在最前面
        /// </summary>
        public LinkedList<UIBase> ShowingUIs = new LinkedList<UIBase>();

        /// <summary>
        /// 记录管理器的状态
        /// </summary>
        private GameState lastState = GameState.UnKnown;

        /// <summary>
        /// Medal prefabs share uiPrefabTable with the UI prefabs, keyed by name instead of UIType.
        /// Prefabs with no UIBase, or whose type is UIT_Unknown, are skipped. When two prefabs
        /// declare the same type, the one loaded later replaces the earlier one.
        /// </summary>
        private void Awake()
        {
            //UI管理器永远对象常驻场景中
            DontDestroyOnLoad(gameObject);

            //加载所有UI
            object[] objs = Resources.LoadAll("Prefab/UIController", typeof(GameObject));

            for (int index = 0; index < objs.Length; ++index)
            {
                GameObject oneobj = objs[index] as GameObject;

                if (oneobj.GetComponent<UIBase>() != null && oneobj.GetComponent<UIBase>().UIType != UIType.UIT_Unknown)
                {
                    uiPrefabTable[oneobj.GetComponent<UIBase>().UIType] = objs[index]; //绑定类型对应预设件
                }
            }
			
			object[] medalobjs = Resources.LoadAll("Prefab/Medal", typeof(GameObject));
			for (int index = 0; index < medalobjs.Length; ++index)
			{
				GameObject medalobj = medalobjs[index] as GameObject;
				uiPrefabTable[medalobj.name] = medalobj;
			}

            // The handler is removed before it is added so it is registered only once.
            Game.Instance().GameSceneManager.EvnOnBeforeLoadScene -= new GameSceneManager.Delegate_OnBeforeLoadScene(HandleEvnOnBeforeLoadedScene);
            Game.Instance().GameSceneManager.EvnOnBeforeLoadScene += new GameSceneManager.Delegate_OnBeforeLoadScene(HandleEvnOnBeforeLoadedScene);
        }

        /// <summary>
        /// 根据类型获取预设件
        /// </summary>
        private GameObject GetPrefab(UIType type)
        {
            // The four numbered MessageBox variants share one prefab. OpenUI then sets each
            // instance's UIType to the requested variant, so each variant gets its own cached
            // instance.
            if (type == UIType.UIT_MessageBoxCtrl3D_1
            || type == UIType.UIT_MessageBoxCtrl3D_2
            || type == UIType.UIT_MessageBoxCtrl3D_3
            || type == UIType.UIT_MessageBoxCtrl3D_4)
            {
                GameObject obj = uiPrefabTable[UIType.UIT_MessageBoxCtrl3D] as GameObject;
                return obj;
            }
            return uiPrefabTable[type] as GameObject;
        }
		
		/// <summary>
		/// Returns null if no medal prefab with that name was loaded.
		/// </summary>
		public GameObject GetMedalPrefab(string strName)
		{
			return uiPrefabTable[strName] as GameObject;
		}
		
		/// <summary>
		///  当前ui是否已经打开
		/// </summary>
		/// <returns>The open UI.</returns>
		/// <param name="UI">Type.</param>
		public bool UIIsOpened(UIType UI)
		{
			// Only stacked UIs are searched. UIs whose operationType is None never count as
			// opened, so OpenUI runs on them again each time it is called.
			if (ShowingUIs.Count <= 0)return false;
			foreach(UIBase ui in ShowingUIs)
			{
				if (UI == ui.UIType )
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// 打开某个类型的UI
        /// </summary>
        public void OpenUI(UIType type, UIParameterBase parameter = null, Transform transUIPos = null)
        {
			// Nothing happens if there is no prefab or the UI is already on the stack.
			GameObject go = GetPrefab(type); //UI的预设件
			if (go == null || UIIsOpened(type))return;
			
			UIBase ui = uiData[type] as UIBase; //获取现在的UI，如果是刚实例没有存储脚本

			//第一次打开UI，需要实例化预设件
            if (!uiData.ContainsKey(type) || ui == null)
            {
				if (go.GetComponent<UIBase>().posType == UIPosType.Head || 
				   	go.GetComponent<UIBase>().posType == UIPosType.Unknown)
				{
	                if (m_transUIPos == null)
	                {
	                    // A missing anchor is looked up once more by calling the scene-load
	                    // handler directly; the level argument is ignored. If the anchor is still
	                    // missing, the UI is not created.
	                    OnLevelWasLoaded(0);
	                    if (m_transUIPos == null)
	                        return;
	                }
	                ui = (Instantiate(go, m_transUIPos.position, m_transUIPos.rotation) as GameObject).GetComponent<UIBase>(); //实例化
	                ui.transform.parent = m_transUIPos; // 连接头部UI位置
				}
				else if (go.GetComponent<UIBase>().posType == UIPosType.Body)
				{
					if (m_transUIPosBody == null)
	                {
	                    OnLevelWasLoaded(0);
	                    if (m_transUIPosBody == null)
	                        return;
	                }
	                ui = (Instantiate(go, m_transUIPosBody.position, m_transUIPosBody.rotation) as GameObject).GetComponent<UIBase>(); //实例化
	                // A Body UI is placed at the body anchor, then parented to the object tagged
	                // Player, so one must exist.
	                ui.transform.parent = GameObject.FindGameObjectWithTag("Player").transform; // 连接主角位置
					
					// MaoBoLi(true) turns on the first child of the object tagged MaoBoLi while a
					// Body UI is shown.
					MaoBoLi(true);
				}
				else if (go.GetComponent<UIBase>().posType == UIPosType.Specific)
				{
					if (transUIPos == null)
					{
						return;
					}
	                // A Specific UI is given no parent and stays where the caller's transform was.
	                // With no transform, nothing is created.
	                ui = (Instantiate(go, transUIPos.position, transUIPos.rotation) as GameObject).GetComponent<UIBase>();
				}
				
				if (ui.UIType != type)
				{
					ui.UIType = type;
				}
				
                // The instance is cached under the requested type and reused on every later open.
                uiData[type] = ui;
            }
            else // 不是第一次打开了，则不需要再实例化预设件了
            {
				// Unlike the first-time path, a reused UI does not retry the anchor lookup. A
				// missing anchor silently cancels the open.
				if (ui.posType == UIPosType.Unknown || ui.posType == UIPosType.Head)
				{
	                if (m_transUIPos == null)
	                {
	                    return;
	                }
					ui.transform.parent = m_transUIPos;
	                ui.transform.localPosition = Vector3.zero;
	                ui.transform.localEulerAngles = Vector3.zero;
				}
				else if (ui.posType == UIPosType.Body)
				{
					if (m_transUIPosBody == null)
					{
						return;
					}
					ui.transform.position = m_transUIPosBody.position;
					ui.transform.rotation = m_transUIPosBody.rotation;
	                ui.transform.parent = GameObject.FindGameObjectWithTag("Player").transform; // 连接主角位置
					MaoBoLi(true);
				}
				else if (ui.posType == UIPosType.Specific)
				{
					if (transUIPos == null)
					{
						return;
					}
					ui.transform.position = transUIPos.position;
					ui.transform.rotation = transUIPos.rotation;
				}
            }
			
			// ui.OpenUI runs for every UI, including those with operationType None. UIs of that
			// type stop after this call, and their input, state and the stack are left unchanged.
			ui.OpenUI(parameter);  //调用UI相关的一些显示方法
			
			if (ui.operationType != UIOperationType.None)
			{
				// 判断当前正在显示的UI是否为空
				if (ShowingUIs.Count <= 0)
				{
					// 关闭所有人物相关的，关闭人物控制
					if (m_Camera == null)
					{
						m_Camera = GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<UICamera>();
					}
	                // The selection is saved only while controller mode is on.
	                if (m_Camera.useVelneLorController)
	                {
						lastSelectObject = UICamera.selectedObject;
	                }
					
					lastState = Game.Instance().StateManager.State;
					Game.Instance().StateManager.State = GameState.UIController;
				}
				else
				{
					// 记录上一次选择的对象
					if (ShowingUIs.First.Value.operationType == UIOperationType.UseVRMode)
						RayCast.HideCursor();
					if (ShowingUIs.First.Value.operationType == UIOperationType.UseController && ShowingUIs.First.Value.selectLastObjOnOpenUi && UICamera.selectedObject != null && UICamera.selectedObject.activeInHierarchy)
						ShowingUIs.First.Value.lastSelectedObj = UICamera.selectedObject;
				}
				
				// Both branches put the new UI at the front, making it the top. The UI below keeps
				// its usingThis value.
				if (ShowingUIs.Count == 0)
				{
					ShowingUIs.AddFirst(ui);
				}
				else
				{
					ShowingUIs.AddBefore(ShowingUIs.First, ui);	
				}
				
				currentUseUI = ui;
				currentUseUI.usingThis = true;
				
				// Sets the input mode for the UI that is now on top.
				SetCanControllerUI(ui);
			}
        }
		
		/// <summary>
		/// 使用手持控制器操作UI
		/// </summary>
		private void UseController()
		{
			// 设置ui相关值
	        if (m_Camera != null)
	        {
	            // Each of the four mode helpers sets VRMode and useVelneLorController together,
	            // because the modes exclude each other.
	            m_Camera.VRMode = false;
	            m_Camera.useVelneLorController = true;
	        }
			// 控制人物
			if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>())
			{
				GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = false;
			}
		}
		
		/// <summary>
		/// 使用VR模式操作UI
		/// </summary>
		private void UseVRMode()
		{
			// 设置ui相关值
	        if (m_Camera != null)
	        {
	            m_Camera.VRMode = true;
	            m_Camera.useVelneLorController = false;
	        }
			// 控制人物
			if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>())
			{
				GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = false;
			}
			UICamera.currentScheme = UICamera.ControlScheme.Mouse;
			UICamera.selectedObject = null;
			RayCast.ShowCursor();
		}

        /// <summary>
        /// The player can move and both VR and controller modes are off.
        /// </summary>
        private void CanMove()
        {
            // 设置ui相关值
            if (m_Camera != null)
            {
                m_Camera.VRMode = false;
                m_Camera.useVelneLorController = false;
            }
            // 使玩家可以移动
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>())
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = true;
            }
        }
		
		/// <summary>
		/// This is the Speciel operation mode. Touch, VR and controller input are all turned off
		/// and the player cannot move. Closing the UI turns touch on again.
		/// </summary>
		private void Special()
		{
			if (m_Camera != null)
	        {
	            m_Camera.VRMode = false;
	            m_Camera.useVelneLorController = false;
				m_Camera.useTouch = false;
	        }
			if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>())
			{
				GameObject.FindGameObjectWithTag("Player").GetComponent<ChiefRoleController>().MoveEnable = false;
			}
		}

        /// <summary>
        /// 关闭某个UI的方法
        /// </summary>
        public void CloseUI(UIType closeUItype)
        {
			// GetUI must return a UI, so the type has to have been opened before. For an unstacked
			// UI (operationType None), closing only resets it and turns off the MaoBoLi child for
			// Body UIs.
			if (GetUI(closeUItype).operationType == UIOperationType.None)
			{
				GetUI(closeUItype).ResetUI();
				if (GetUI(closeUItype).posType == UIPosType.Body)
				{
					MaoBoLi(false);
				}
			}
			else 
			{
	            // Closing a stacked UI that is not on top is ignored. ForcedCloseUI handles that
	            // case.
	            if (currentUseUI == null || (closeUItype != currentUseUI.UIType))       //关闭的不是最上层的UI无效
	                return;
				if (ShowingUIs.Count <= 0)	return;
	            UIBase tempui = ShowingUIs.First.Value; //除了LoginUI，其他的每个UI要关闭相关的东西
				ShowingUIs.RemoveFirst();
				tempui.usingThis = false;
				
				// Cleanup depends on the mode. For a controller UI, the current selection is
				// stored so SetCanControllerUI can restore it on the next open.
				if (tempui.operationType == UIOperationType.UseVRMode)
					RayCast.HideCursor();
				else if(tempui.operationType == UIOperationType.Speciel && m_Camera != null)
					m_Camera.useTouch = true;
				else if(tempui.operationType == UIOperationType.UseController && tempui.selectLastObjOnOpenUi)
					tempui.lastSelectedObj = UICamera.selectedObject;
				
				if (tempui.posType == UIPosType.Body)
				{
					MaoBoLi(false);
				}
				
				// Only the cache entry is dropped, so the next OpenUI of this type creates a new
				// instance from the prefab.
				if (tempui.destroyOnCloseUi)
	            {
	                uiData.Remove(tempui.UIType);
	            }
				tempui.ResetUI();
	            // 没有正在显示的UI，那么就恢复到之前的状态
				if (ShowingUIs.Count <= 0)
				{
					currentUseUI = null;
					Game.Instance().StateManager.State = lastState;
					
					// 恢复上一次使用的选择对象
					if (lastSelectObject != null)
					{
						UICamera.currentScheme = UICamera.ControlScheme.Controller;
						UICamera.selectedObject = lastSelectObject;
						lastSelectObject = null;
					}
				}
				else
				{
					// The UI underneath becomes current again and gets back its own input mode and
					// the MaoBoLi child if it is a Body UI.
					currentUseUI = ShowingUIs.First.Value;
					if (currentUseUI.posType == UIPosType.Body)
					{
						MaoBoLi(true);
					}
					SetCanControllerUI(currentUseUI);
				}
			}
        }
		
		/// <summary>
		/// A stacked UI that is not on top is removed from the list and reset. currentUseUI, the
		/// input mode and the game state are left unchanged.
		/// </summary>
		public void ForcedCloseUI(UIType closeUIType)
		{
			if (GetUI(closeUIType).operationType == UIOperationType.None)
			{
				CloseUI(closeUIType);
			}
			else 
			{
				if (ShowingUIs.Count <= 0)	return;
				if (!UIIsOpened(closeUIType))	return;
				if (ShowingUIs.First.Value == GetUI(closeUIType))
				{
					CloseUI(closeUIType);
				}
				else
				{
					UIBase temp = GetUI(closeUIType);
					ShowingUIs.Remove(GetUI(closeUIType));
					temp.ResetUI();
				}
			}
		}
		
		/// <summary>
		/// For a controller UI, the saved selection is used only if it is active and has a
		/// UIButton; otherwise dafaultSelectObj is selected. Operation types not listed here change
		/// nothing.
		/// </summary>
		private void SetCanControllerUI(UIBase UI)
		{
			if (UI.operationType == UIOperationType.UseController)
			{
				// 控制器使用UI先关掉一些设备UI先
				UseController();
				UICamera.currentScheme = UICamera.ControlScheme.Controller;

				if (UI.selectLastObjOnOpenUi && UI.lastSelectedObj != null && UI.lastSelectedObj.activeSelf && UI.lastSelectedObj.GetComponent<UIButton>() != null) 
				{
					UICamera.selectedObject = UI.lastSelectedObj;
				}
				else
				{
					UICamera.selectedObject = UI.dafaultSelectObj;
				}
			}
			else if(UI.operationType == UIOperationType.Speciel)
			{
				Special();
			}
			else if (UI.operationType == UIOperationType.UseVRMode)
			{
				UseVRMode();
			}
            else if (UI.operationType == UIOperationType.CanMove)
            {
                CanMove();
            }
		}
		
		/// <summary>
		/// Needs a current UI, and acts only when closeUIType is on top. For example, closing A
		/// when B is on top returns without opening anything.
		/// </summary>
		public void CloseThisOpenNextUI(UIType closeUIType, UIType openUIType, UIParameterBase parameters = null, Transform transUIPos = null)
		{
			if (closeUIType != currentUseUI.UIType)
			{
				return;
			}
			CloseUI(closeUIType);
			OpenUI(openUIType, parameters, transUIPos);
		}
		
		public UIBase CurrentUI
        {
            get { return currentUseUI; }
        }
        /// <summary>
        /// Runs as Unity's scene-loaded message and from OpenUI. The anchors are refilled only when
        /// null. Destroyed Transforms compare equal to null under Unity's == operator, so the
        /// anchors are refreshed after a scene change. The head anchor also requires an object
        /// tagged UIPos to exist.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {
            if (GameObject.FindGameObjectWithTag("MainCamera"))
            {
                m_Camera = GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).GetComponent<UICamera>();
            }
			if (GameObject.FindGameObjectWithTag("Head") != null && GameObject.FindGameObjectWithTag("Head").GetComponent<HeadController>())
			{
				if (m_transUIPos == null && GameObject.FindGameObjectWithTag("UIPos") != null)
	            {
	                m_transUIPos = GameObject.FindGameObjectWithTag("Head").GetComponent<HeadController>().uiPos;
	            }
				
				// 记录身上的UI位置
				if (m_transUIPosBody == null && GameObject.FindGameObjectWithTag("Head") != null)
				{
					// 记录身上的UI位置
					m_transUIPosBody = GameObject.FindGameObjectWithTag("Head").GetComponent<HeadController>().uiPosBody;
	            }
			}
        }

        private void HandleEvnOnBeforeLoadedScene()
        {
            CloseAllUI();
        }

        /// <summary>
        /// 关闭所有UI
        /// </summary>
        public void CloseAllUI()
        {
            // Each cached UI is moved under this object, which survives scene loads, then reset. A
            // UI already parented here is skipped and not reset. StateManager.State, lastState and
            // lastSelectObject are left as they are.
            foreach (DictionaryEntry obj in uiData)
            {
                UIBase ui = obj.Value as UIBase;
                if (ui != null && ui.transform.parent != this.transform)
                {
                    ui.transform.parent = this.transform;
                    ui.ResetUI();
                    ui.usingThis = false;
                }
            }
			
			ShowingUIs.Clear();
			currentUseUI = null;
        }

        /// <summary>
        /// UI内事件触发 主要是屏蔽某个UI内某个事件触发，需要手动控制调用这个接口，
        /// </summary>
        public void OnEvent(UIType type, UIEventIndex evnIdx)
        {
            // Lets code trigger a UI's event by hand. The call is dropped if that UI has never
            // been created.
            UIBase ui = GetUI(type);
            if (ui != null)
                ui.Envent(evnIdx);
        }
        public void OnSelectEvent(UIType type, UIEventIndex evnIdx)
        {
            UIBase ui = GetUI(type);
            if (ui != null)
                ui.SelectEvent(evnIdx);
        }
		
		/// <summary>
		/// Does nothing if no object tagged MaoBoLi exists.
		/// </summary>
		void MaoBoLi(bool open)
		{
			GameObject go = GameObject.FindGameObjectWithTag("MaoBoLi");
			if (go != null)
			{
				go.transform.GetChild(0).gameObject.SetActive(open);
			}
		}
		
		/// <summary>
		/// True whenever the stack is empty. UIs with operationType None do not count.
		/// </summary>
		public bool NoCanCongtrollerOpen()
		{
			if (ShowingUIs.Count <= 0)
			{
				return true;
			}
			return false;
		}
    }
}
