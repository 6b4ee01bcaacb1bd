/*
 * Loads the scene named in GameSceneManager.LoadSceneInfo as a coroutine. If the update manager
 * reports that the scene bundle comes from the web or cache, it queues the download, polls the WWW
 * every frame showing MB progress, and then records the version and loads the asset bundle.
 * Failures there are only logged. A fake 100-frame progress bar then runs, the level is loaded
 * asynchronously, and this object survives the level change so it can unload the bundle and
 * destroy itself afterwards.
 */
using UnityEngine;
using System.Collections;
using GarviTor;
using GarviTor.Manager;

public class LoadScene : MonoBehaviour 
{
	private WWW wwwForScene = null;
	
	// Use this for initialization
	IEnumerator Start () 
	{
		//系统场景加载开始
		GarviTor.Game.Instance().GameSceneManager.LoadingLevel();

		wwwForScene = null;

		string strAssetbundleName = GarviTor.Game.Instance().GameSceneManager.LoadSceneInfo.sceneName + UpdateManager.GetDownloadFileExt(EDownloadFileType.DownloadFileType_Scene);

		int nVersionNum = 0;
		ELoadFileInfo loadFileInfo = GarviTor.Game.Instance().UpdateManager.GetSceneFile(strAssetbundleName, out nVersionNum);
        if (loadFileInfo == ELoadFileInfo.LoadFileInfo_WebOrCache)
		{
			//通过URL加载
			GarviTor.Game.Instance().UpdateManager.AddToDownloading(strAssetbundleName, EDownloadType.DownloadType_FrontEnd);
			wwwForScene = GarviTor.Game.Instance().UpdateManager.GetWWW(strAssetbundleName);
			
			while (wwwForScene.isDone == false)
			{
				// Bytes become MB: a 5,242,880-byte file at 40% progress shows "2.00M/5M", because
				// the total is rounded with F0.
				float fSize = GarviTor.Game.Instance().UpdateManager.GetFileSize(strAssetbundleName)/1024f/1024f;
				float fDownloadedSize = fSize * wwwForScene.progress;
				string strText = string.Format("{0:F2}M/{1:F0}M", fDownloadedSize, fSize);
				// Progress is shown only while the file still counts as needing a download.
				if(GarviTor.Game.Instance().UpdateManager.IsNeedDownload(strAssetbundleName))
				{
					ShowDisplayInfo(wwwForScene.progress, strText);	
				}	
				yield return 0;
			}
			
			//加载已经完成或失败
			try
			{
				if(!string.IsNullOrEmpty(wwwForScene.error))
				{
					Debug.Log("-----------LoadScene-------------:load or download " + strAssetbundleName + " failed! ");
                    throw new System.Exception("download scene failed!" + wwwForScene.error);
				}
				GarviTor.Game.Instance().UpdateManager.UpdateVersion(wwwForScene, strAssetbundleName, EDownloadType.DownloadType_FrontEnd);
				//获取资源
				AssetBundle bundle = wwwForScene.assetBundle;
				if(bundle == null)
				{
                    throw new System.Exception("call WWW.assetbundle failed!" + wwwForScene.error);
				}
			}
			catch(System.Exception ex)
			{
				Debug.Log("-----------LoadScene-------------:" + strAssetbundleName + " call WWW.assetBundle failed!" + ex.Message);
			}
		}

		int displayProgress = 0;
		int toProgress = 100;
		// Takes exactly 100 frames, one percent per frame, whatever the real load state is.
		while(displayProgress < toProgress) 
		{
			++displayProgress;
			ShowDisplayInfo(displayProgress / 100.0f, "加载中...");
			yield return 0;
		}
		
		AsyncOperation op = Application.LoadLevelAsync(GarviTor.Game.Instance().GameSceneManager.LoadSceneInfo.sceneName);
		op.allowSceneActivation = true;

		//系统场景加载完成
		GarviTor.Game.Instance().GameSceneManager.LoadLevelComplate();
		// Kept through the level change, so the bundle is released once the level has loaded.
		transform.parent = null;
		DontDestroyOnLoad(gameObject);
		yield return op;

		//释放资源包
		try
		{
			// Unload(false) frees the bundle but keeps the objects already loaded from it in the
			// new level.
			if(wwwForScene != null && wwwForScene.assetBundle)
			{
				wwwForScene.assetBundle.Unload(false);
			}
		}
		catch(System.Exception ex)
		{
			Debug.Log("-----------LoadScene-------------:" + strAssetbundleName + " unload failed!" + ex.Message);
		}
		yield return 0;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Finds the loading UI by name on every call and does nothing if UI_Loading is not in the
	/// scene.
	/// </summary>
	void ShowDisplayInfo(float fProgress, string strText)
	{
		//查找UI
		GameObject goUILoading = GameObject.Find("UI_Loading");
		
		if(goUILoading != null)
		{
			//查找进度条
			foreach(UISlider uiSlider in goUILoading.GetComponentsInChildren<UISlider>(true))
			{
				//查到了
				if(uiSlider.name == "Control - Colored Progress Bar")
				{
					// GetComponentInChildren checks the object itself first, so this normally
					// returns the matched slider.
					UISlider UIProgress = uiSlider.GetComponentInChildren<UISlider>();
					if(UIProgress)
					{
						UIProgress.value = fProgress;
					}
				}
			}

			//查找文字描述
			foreach(UILabel uiLabel in goUILoading.GetComponentsInChildren<UILabel>(true))
			{
				//查到了
				if(uiLabel.name == "LabelDownloadInfo")
				{
					uiLabel.text = strText;
				}
			}
		}
	}
}
