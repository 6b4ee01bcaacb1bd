/*
 * Builds the main menu panel: it shows the player's head icon, title, name, unread-message and
 * unread-friend badges, and a download-pending label, and it swaps between the main page and a
 * personal "my page" view. It also keeps a 3D preview of the player's character. OpenUI creates or
 * updates a CharacterGenerator and clears the generated flag, and Update later builds the model
 * once the generator's config is ready. The head icon comes from a local file when one exists;
 * otherwise SetIcon starts a download and DealDownHeadTexture applies the texture when it arrives.
 * Button events either switch to another UI or trigger these actions, and ResetUI undoes the event
 * subscriptions made in OpenUI.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

using GarviTor.Common;
using GarviTor.Net;
using GarviTor.Manager;
using GarviTor.UI.Common;

namespace GarviTor.UI
{
	public class UI_MainMenu : UIBase {
		public GameObject labelCountOfMessage;
		public GameObject labelDownload;
		public UITexture texture;
		public GameObject m_gFriendNoRead;
		public UILabel labChenghao;
		public UILabel m_labelCharacterName;
		public UILabel labLevelTip;
		public UILabel labExpInfo;
		public UILabel labAge;
		public UILabel labBirthDay;
		public UILabel labAddress;
		public UILabel[] labAchieveTip;
		public UISprite[] picAchieve;
		public UISprite[] picLevel;
		public UISprite picExp;
		public UISprite picSpeek;
		public UISprite picListen;
		public GameObject objMainPage;
		public GameObject objMyPage;
		private bool bSpeek;
		/// <summary>
		/// True while the listen animation runs; button 14 sets it and Update clears it after about
		/// two seconds of real time.
		/// </summary>
		private bool bListen;
		/// <summary>
		/// During the listen animation this holds the realtimeSinceStartup value of the previous
		/// Update tick, so Update can add the elapsed time to fListenTime.
		/// </summary>
		private float fSpeekTime;
		/// <summary>
		/// Seconds of real time accumulated since the listen animation started; Update resets it to
		/// 0 once it reaches 2.
		/// </summary>
		private float fListenTime;
		/// <summary>
		/// Local image name derived from the icon URL in SetIcon; DealDownHeadTexture applies a
		/// downloaded texture only when its reported name equals this value.
		/// </summary>
		private string strImage;
		// 预览
		public GameObject GOPreviewNode;
		private CharacterGenerator generator;
		private GameObject GOPreviewCharacter;
		/// <summary>
		/// False means Update still has to build the preview model from the generator once its
		/// config is ready.
		/// </summary>
		private bool generated = false;
		/// <summary>
		/// Stays true until Update has built the first preview, so every OpenUI before that point
		/// creates a fresh generator from the chief player's dress config.
		/// </summary>
		private bool needGenerated = true;
		/// <summary>
		/// Snapshot of the outfit the current generator reflects; OpenUI compares it with
		/// ChiefPlayerInfo to decide which parts to change.
		/// </summary>
		private GarviTor.Common.CharacterInfo m_CharacterInfo = new GarviTor.Common.CharacterInfo();

		/// <summary>
		/// Always opens on the main page with the personal page hidden, then refreshes every label
		/// and badge from the managers before it deals with the preview.
		/// </summary>
		public override void OpenUI(UIParameterBase parameter) {
			uiRoot.SetActive(true);
			objMainPage.SetActive(true);
			objMyPage.SetActive(false);
			// The unread-message badge shows only on the first open after the flag is set, because
			// the flag is cleared to 0 straight away.
			if(PlayerPrefs.GetInt("HaveMessage")==1)
			{
				labelCountOfMessage.SetActive(true);
				PlayerPrefs.SetInt("HaveMessage",0);
			}
			else
				labelCountOfMessage.SetActive(false);
			if (Game.Instance().CharacterManager.ChiefPlayerInfo != null) {
				SetIcon(Game.Instance().CharacterManager.ChiefPlayerInfo.strIcon, Game.Instance().CharacterManager.ChiefPlayerInfo.strImageUrl);
			}
			//称号
			if(Game.Instance().AchievementManager.strCurrentTitle != null)
				labChenghao.text = "【" + Game.Instance().AchievementManager.strCurrentTitle + "】";
            else
                labChenghao.text = string.Empty;
			// An empty title, or one equal to 无称号, is replaced by the prompt text; a null title
			// leaves the label empty.
			if(Game.Instance().AchievementManager.strCurrentTitle == string.Empty || Game.Instance().AchievementManager.strCurrentTitle == "无称号")
				labChenghao.text = "【点击更换称号】";
			labChenghao.color = Game.Instance().AchievementManager.GetTitleColor(Game.Instance().AchievementManager.strCurrentTitle);
			m_gFriendNoRead.SetActive(false);
			// The friend badge is hidden until the server answers this request; the answer arrives
			// through HandleEvnTipinfoFriendRead, which stays subscribed until ResetUI removes it.
			NetPacket_Null netPacketNull = new NetPacket_Null((ushort)NetPacketDef.TipinfoFriendRead);
			Game.Instance().SendPacket(netPacketNull);
			Game.Instance().MessageProcessor.EvnTipinfoFriendRead += HandleEvnTipinfoFriendRead;
			if(Game.Instance().CharacterManager.ChiefPlayerInfo != null) m_labelCharacterName.text = Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName;
            else
            {
                m_labelCharacterName.text = "NoName";
            }
			
			if(!Game.Instance().UpdateManager.IsDownloadComplete())
			{
                labelDownload.SetActive(true);
			}
			else
			{
                labelDownload.SetActive(false);
			}

			// 预览
			if(generator != null && !IsSameClothes(m_CharacterInfo, Game.Instance().CharacterManager.ChiefPlayerInfo))
			{
				ChangeClothes(m_CharacterInfo, Game.Instance().CharacterManager.ChiefPlayerInfo);
				Game.Instance().CharacterManager.ChiefPlayerInfo.CopyTo(m_CharacterInfo);
				generated = false;
			}
			
			// Until the first preview is built, the generator is recreated from the full dress
			// config and the snapshot is refreshed to match it.
			if(Game.Instance().CharacterManager.ChiefPlayerInfo != null && needGenerated) {
				string configString = Game.Instance().CharacterManager.GetDressConfigString(Game.Instance().CharacterManager.ChiefPlayerInfo);
				generator = CharacterGenerator.CreateWithConfig(configString);
				
				Game.Instance().CharacterManager.ChiefPlayerInfo.CopyTo(m_CharacterInfo);
			}
			
			// ResetUI only deactivates the preview, so reopening shows the existing model again
			// right away, even before any rebuild.
			if(GOPreviewCharacter != null){
				GOPreviewCharacter.SetActive(true);
			}
		}
		
		// 清空板子显示的领取的称号
		void ClearAchieveShow(){
			// Relies on labAchieveTip and picAchieve having at least 6 entries and picLevel at
			// least 9; null slots are skipped.
			for(int i = 0 ; i < 6 ; i ++){
				if(labAchieveTip[i] != null) labAchieveTip[i].text = string.Empty;
				if(picAchieve[i] != null) picAchieve[i].gameObject.SetActive(false);
			}
			
			for(int i = 0 ; i < 9 ; i ++){
				if(picLevel[i] != null) picLevel[i].gameObject.SetActive(false);
			}		
		}
		
		/// <summary>
		/// Splits the level greedily into icons worth 16, 4 and 1, for at most 9 icons. Example:
		/// level 23 gives 23-16=7 (one 16), 7-4=3 (one 4), then three 1s, so 5 icons.
		/// </summary>
		void DealShowLevel(){
			int iLevel = (int)Game.Instance().CharacterManager.selfCharacterInfo.m_dwLevel;
			for(int i = 0 ; i < 9 ; i ++){
				if(iLevel == 0) break;
				else if(iLevel >= 16){
					iLevel = iLevel - 16;
					picLevel[i].spriteName = "UI_MingPian_TaiYang";
				}
				else if(iLevel >= 4){
					iLevel = iLevel - 4;
					picLevel[i].spriteName =  "UI_MingPian_YueLiang";
				}
				else{
					picLevel[i].spriteName = "UI_MingPian_XingXing";
					iLevel = iLevel - 1;
				}
				picLevel[i].gameObject.SetActive(true);
			}
		}
					
		/// <summary>
		/// Switches to the personal page and fills the level, experience, age, address, birthday
		/// and up to six recent achievements from selfCharacterInfo and AchievementManager.
		/// </summary>
		void DealShowMyPage()
		{	
			objMainPage.SetActive(false);
			objMyPage.SetActive(true);
					
			// Fraction of today's experience cap that has been earned; for example, 30 of 120
			// gives a fill of 0.25.
			float fPercent = (float)Game.Instance().CharacterManager.selfCharacterInfo.m_dwCurDayExp / (float)Game.Instance().CharacterManager.selfCharacterInfo.m_dwDayMaxExp;
			picExp.fillAmount = fPercent;
			labLevelTip.text = "等级：" + (int)Game.Instance().CharacterManager.selfCharacterInfo.m_dwLevel;
			labExpInfo.text = string.Empty + Game.Instance().CharacterManager.selfCharacterInfo.m_dwCurDayExp + "/" + Game.Instance().CharacterManager.selfCharacterInfo.m_dwDayMaxExp;
			labAge.text = string.Empty + Game.Instance().CharacterManager.selfCharacterInfo.m_dwAge;
			labAddress.text = Game.Instance().CharacterManager.selfCharacterInfo.m_strAddress;
			labBirthDay.text = string.Empty + Game.Instance().CharacterManager.selfCharacterInfo.m_dwYear + "-" + Game.Instance().CharacterManager.selfCharacterInfo.m_dwMonth + "-" + Game.Instance().CharacterManager.selfCharacterInfo.m_dwDay;
					
			// 排序下称号
			Game.Instance().AchievementManager.SortLastGetAchieve();
					
			//清空下我的页面显示的东西
			ClearAchieveShow();
					
			// Only the first six entries of the sorted list are shown, matching the number of
			// achievement slots.
			int iCount = Game.Instance().AchievementManager.m_vLastGetAhcievelist.Count;
			if(iCount > 6) iCount = 6;
			for(int i = 0 ; i < iCount ; i ++){
				labAchieveTip[i].text = Game.Instance().AchievementManager.m_vLastGetAhcievelist[i].m_strName;
				picAchieve[i].spriteName = Game.Instance().AchievementManager.m_vLastGetAhcievelist[i].m_strIcon;
				picAchieve[i].gameObject.SetActive(true);
			}
					
			DealShowLevel();
		}
		
		////////////// 预览 //////////////
		bool IsSameClothes(GarviTor.Common.CharacterInfo info1, GarviTor.Common.CharacterInfo info2){
			// Compares all ten appearance IDs and reports a difference as soon as one ID differs.
			if( info1.nFaceModelID				!= info2.nFaceModelID )				return false;
            if( info1.nUpperBodyModelID			!= info2.nUpperBodyModelID )		return false;
            if( info1.nLowerBodyModelID 		!= info2.nLowerBodyModelID )		return false;
            if( info1.nHairModelID				!= info2.nHairModelID )				return false;
            if( info1.nFaceImageID				!= info2.nFaceImageID )				return false;
            if( info1.nBodyImageID				!= info2.nBodyImageID )				return false;
            if( info1.nUpperClothesImageID		!= info2.nUpperClothesImageID )		return false;
            if( info1.nLowerClothesImageID		!= info2.nLowerClothesImageID )		return false;
            if( info1.nHairColorImageID			!= info2.nHairColorImageID )		return false;
            if( info1.nSkinColorID				!= info2.nSkinColorID )				return false;
			return true;
		}
		
		/// <summary>
		/// Sends each part among the seven compared here whose ID differs to the generator, using
		/// the new value taken from info2.
		/// </summary>
		void ChangeClothes(GarviTor.Common.CharacterInfo info1, GarviTor.Common.CharacterInfo info2){
			if(info1.nFaceModelID			!= info2.nFaceModelID)			ChangeClothByID(info2.nFaceModelID);
            if(info1.nUpperBodyModelID		!= info2.nUpperBodyModelID)		ChangeClothByID(info2.nUpperBodyModelID);
            if(info1.nLowerBodyModelID 		!= info2.nLowerBodyModelID)		ChangeClothByID(info2.nLowerBodyModelID);
            if(info1.nHairModelID			!= info2.nHairModelID)			ChangeClothByID(info2.nHairModelID);
            if(info1.nUpperClothesImageID	!= info2.nUpperClothesImageID)	ChangeClothByID(info2.nUpperClothesImageID);
            if(info1.nLowerClothesImageID	!= info2.nLowerClothesImageID)	ChangeClothByID(info2.nLowerClothesImageID);
            if(info1.nSkinColorID			!= info2.nSkinColorID)			ChangeClothByID(info2.nSkinColorID);
		}
			
		/// <summary>
		/// An ID with no dress data is ignored, so that part keeps its current element.
		/// </summary>
		void ChangeClothByID(uint iDressID) {
			CharacterDressInfo cdi = Game.Instance().CharacterManager.GetDressData(iDressID);
			if(cdi != null) {
				generator.ChangeElement(cdi.strCategoryName, cdi.strElementName);
			}
		}
		
		/// <summary>
		/// Runs only while the menu root is active, so both the listen animation and the preview
		/// build pause while the menu is hidden.
		/// </summary>
		void Update() {
			if(!uiRoot.activeInHierarchy) return;
			
			//speek and listen//
			if(bListen){
				if(fListenTime < 2.0f){
					// The fill runs from 0 to 1 during the first second and again from 0 to 1
					// during the second; for example, at 1.3 s the fill is 0.3.
					fListenTime += UnityEngine.Time.realtimeSinceStartup - fSpeekTime;
					if(fListenTime < 1.0f) picListen.fillAmount = fListenTime;
					else picListen.fillAmount = fListenTime - 1.0f;
					fSpeekTime = UnityEngine.Time.realtimeSinceStartup;
				}
				else
				{
					bListen = false;
					fListenTime = 0;
					fSpeekTime = 0;
				}
			}
			
			// The preview is built at most once per change: generated blocks repeats, and
			// ConfigReady holds the build until the generator has finished loading.
			if(generator == null) return;
			
			if(generated) return;
			if(!generator.ConfigReady) return;
			
			generated = true;
			
			// The previous model is destroyed before the new one is generated, so only one preview
			// exists under GOPreviewNode.
			Destroy(GOPreviewCharacter);
			GOPreviewCharacter = generator.Generate();
			GOPreviewCharacter.transform.parent                    = GOPreviewNode.transform;
			GOPreviewCharacter.transform.localPosition             = Vector3.zero;
			GOPreviewCharacter.transform.localRotation             = new Quaternion(0,180,0,1);
			GOPreviewCharacter.transform.localScale                = new Vector3(1, 1, 1);
			
			// The animator controller is chosen by the chief player's gender; a model with no
			// Animator keeps whatever controller it came with.
			Animator anim = GOPreviewCharacter.GetComponentInChildren<Animator> ();
			if(anim != null) {
				if(Game.Instance().CharacterManager.IsMalePlayer()) {
					anim.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Male;
				}
				else {
					anim.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female;
				}
			}
					
			GarviTor.Manager.CharacterManager.ChangeCharacterShader(GOPreviewCharacter, Game.Instance().CharacterManager.ChiefPlayerInfo, true);
			
			// From here on, OpenUI only applies outfit differences instead of recreating the
			// generator.
			needGenerated = false;

		}
		
		/// <summary>
		/// Replaces the shader of every material on the first SkinnedMeshRenderer found under the
		/// object with the Custom/PreviewCharacter shader.
		/// </summary>
		void ProcessModelRender(GameObject goRenderObject){
			SkinnedMeshRenderer smr = goRenderObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if(smr != null)
            {
                Material[] material = smr.materials;
                foreach (Material mat in material)
                {
                    if (mat != null)
                    {
                        mat.shader = Shader.Find("Custom/PreviewCharacter");
                    }
                }				
            }
		}
				
		/// <summary>
		/// Callback for the confirmation box opened by button 7; while an upload is still running
		/// it shows a notice instead of opening the photo picker.
		/// </summary>
		private void OpenPhoto(int param1, int param2) {
			if(Game.Instance().UnitManager.Image.IsUploadPhoto()){
				Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MessageBoxCtrl3D_3, new UI_MessageBos_Parameter("图片正在上传中请稍后再试", "ok", null, null), null);
			}else{
				Game.Instance().UnitManager.Image.OpenPhoto();
			}
		}
		
		/// <summary>
		/// Applies the first downloaded texture whose name matches strImage, then unsubscribes, so
		/// later downloads do not change the icon.
		/// </summary>
		public void DealDownHeadTexture(Texture2D texHead, string strImageUrl, string strType){
			if(strImageUrl != strImage){
				return;
			}
			Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
			texture.mainTexture = texHead;
		}
		
		/// <summary>
		/// An empty URL selects a built-in head picture by icon name; otherwise the cached local
		/// file is used when it exists, and a download is started when it does not.
		/// </summary>
		public void SetIcon(string iconName, string strImageUrl)
		{
			if(texture != null)
			{
				if(strImageUrl == string.Empty){
					texture.mainTexture = Game.Instance().GetCharacterHeadPic(iconName);
				}
				else
				{
					strImage = Game.Instance().UnitManager.Image.GetImageNameByUrl(strImageUrl);
					if (File.Exists(strImage)){
						byte[] b = File.ReadAllBytes(strImage);
						if (b != null){
							// LoadImage replaces the placeholder texture's size and pixels with
							// those of the decoded image.
							Texture2D imgTmp = new Texture2D(255, 255);
			        		imgTmp.LoadImage(b);
							texture.mainTexture = imgTmp;
						}
					}else{
						// The handler is removed before it is added, so repeated calls leave
						// exactly one subscription.
						Game.Instance().UnitManager.Image.DoDownload("viewboard", string.Empty, string.Empty, string.Empty, strImageUrl);
						Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
						Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;
					}
				}
			}
		}
		
		/// <summary>
		/// Hides the panel, drops the friend-read subscription added in OpenUI, and hides the
		/// preview while keeping it for the next open.
		/// </summary>
		public override void ResetUI() {
			uiRoot.SetActive(false);
			Game.Instance().MessageProcessor.EvnTipinfoFriendRead -= HandleEvnTipinfoFriendRead;
			if(GOPreviewCharacter != null){
				GOPreviewCharacter.SetActive(false);
			}
		}
			
		public override void OnKeyMenuThis() {
			base.OnKeyMenuThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}
			
		public override void OnKeyBackThis() {
			base.OnKeyMenuThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}

		/// <summary>
		/// Ignores every event while this UI is not the active one; most buttons close the menu and
		/// open another UI in its place.
		/// </summary>
		public override void Envent(UIEventIndex idx) {
			base.Envent(idx);
			
			if(!usingThis) return;

			if(idx == UIEventIndex.UIEI_ButtonClicked_1) {
				// The player is sent home unless the current scene is already a house that belongs
				// to the chief player; when no EnterPos object exists, the player is always sent
				// home.
				GameObject go = GameObject.FindGameObjectWithTag("EnterPos");
				if(go != null){
					if(!go.GetComponent<GarviTor.Scene.NormalScene>().isPlayerHouse || 
					   go.GetComponent<GarviTor.Scene.NormalScene>().territory != Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName){
						Game.Instance().GameSceneManager.EnterChiefHouse();
					}
				}else{
					Game.Instance().GameSceneManager.EnterChiefHouse();
				}
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2){
				DealShowMyPage();
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_3){
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_Sort, null, null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_4) {
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_Mission, null, null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_5) {
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_MessageInfo, null, null);
			}	
			else if(idx == UIEventIndex.UIEI_ButtonClicked_6) {
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_FriendInfo, null, null);
			}		
			else if (idx == UIEventIndex.UIEI_ButtonClicked_7) {
                // The photo picker opens only after the player confirms this box, through the
                // OpenPhoto callback.
                Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MessageBoxCtrl3D_3, new UI_MessageBos_Parameter("请摘下眼镜，拍照或选择想要上传的头像", "okcancel", new CtrlMessageBox3D.OnMessageBoxOK(OpenPhoto), null), null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_8) {
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_Title, null, null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_9) {
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_Achievement, null, null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_10) {
				Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_Options, null, null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_14) {				
				// Starts the two-second listen animation that Update drives and downloads the
				// player's feeling media.
				bListen = true;
				fListenTime = 0;
				fSpeekTime = UnityEngine.Time.realtimeSinceStartup;
				Game.Instance().UnitManager.Media.DoDownload("feeling", string.Empty, string.Empty, string.Empty, Game.Instance().CharacterManager.selfCharacterInfo.m_strFeelingUrl);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_15) {
				Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_SelectBirthday, null, null);
			}
			else if (idx == UIEventIndex.UIEI_ButtonClicked_16) {
				// The province list is requested only while the cached list is empty; once it is
				// there, the picker opens at once.
				if(Game.Instance().CharacterManager.sHomeSetInfo.vShengList.Count != 0) {
					Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_SelectHome, null, null);
					return;
				}
				NetPacket_String pKt = new NetPacket_String((ushort)NetPacketDef.GetPlayerSelHomeInfo);
				Game.Instance().SendPacket(pKt);
			}
		}
		
		void HandleEvnTipinfoFriendRead(int nValue)
		{
			if(nValue == 1){
				m_gFriendNoRead.SetActive(true);
			}else{
				m_gFriendNoRead.SetActive(false);
			}
		}

	}
}
