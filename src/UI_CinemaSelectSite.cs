/*
 * Seat picker for the public and private cinema scenes, chosen by the loaded level's name. On
 * opening, it highlights the seat index saved in the player settings for that scene. Any event
 * first resets every seat to the normal color, then moves the player through the scene controller
 * found by tag. In the public cinema, buttons 1–12 map to seats 0–11. In the private cinema,
 * buttons 1–7 map to seats 0–6, and button 8 opens the private cinema control bar instead.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Unit;

public class UI_CinemaSelectSite : UIBase 
{

	/// <summary>
	/// The array index equals the seat index passed to SetPlayerPos; each element needs a UISprite
	/// and a UIButton.
	/// </summary>
	public GameObject[] m_gSites;
	public Color m_normalColor;
	public Color m_selectColor;

	public override void OpenUI(UIParameterBase parameter)
	{
		base.OpenUI(parameter);
		// In any other scene, no seat is highlighted.
		if(Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA)
		{
			// The saved position is used directly as the array index, so it must be below
			// m_gSites.Length.
			m_gSites[Game.Instance().PlayerSettingManager.CinemaPos].GetComponent<UISprite>().color = m_selectColor;
			m_gSites[Game.Instance().PlayerSettingManager.CinemaPos].GetComponent<UIButton>().defaultColor = m_selectColor;
		}
		else if(Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_PRIVATECINEMA)
		{
			m_gSites[Game.Instance().PlayerSettingManager.PrivateCinemaPos].GetComponent<UISprite>().color = m_selectColor;
			m_gSites[Game.Instance().PlayerSettingManager.PrivateCinemaPos].GetComponent<UIButton>().defaultColor = m_selectColor;
		}
	}

	
	public override void Envent(UIEventIndex idx)
	{
		base.Envent(idx);
		
		if(!usingThis)
			return;
			
		// Returning before the reset loop keeps the current highlight when no tagged controller
		// exists.
		if(GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME)==null)
		{
			return;
		}

		// This clears the highlight set in OpenUI as well, even for events that select no seat.
		for(int i=0;i<m_gSites.Length;i++)
		{
			m_gSites[i].GetComponent<UISprite>().color = m_normalColor;
			m_gSites[i].GetComponent<UIButton>().defaultColor = m_normalColor;
		}
		
		if(Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA )
		{
			CinemaController c = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>();
			// Without the controller component, the method returns after the reset, leaving no
			// seat highlighted.
			if (c == null)
			{
				return;	
			}
			switch (idx)
			{
				// Example: button 3 calls SetPlayerPos(2) and highlights m_gSites[2]; only
				// defaultColor is set, while the sprite colors were reset to normal above.
				case UIEventIndex.UIEI_ButtonClicked_1:
					c.SetPlayerPos(0);
					m_gSites[0].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_2:
					c.SetPlayerPos(1);
					m_gSites[1].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_3:
					c.SetPlayerPos(2);
					m_gSites[2].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_4:
					c.SetPlayerPos(3);
					m_gSites[3].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_5:
					c.SetPlayerPos(4);
					m_gSites[4].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_6:
					c.SetPlayerPos(5);
					m_gSites[5].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_7:
					c.SetPlayerPos(6);
					m_gSites[6].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_8:
					c.SetPlayerPos(7);
					m_gSites[7].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_9:
					c.SetPlayerPos(8);
					m_gSites[8].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_10:
					c.SetPlayerPos(9);
					m_gSites[9].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_11:
					c.SetPlayerPos(10);
					m_gSites[10].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_12:
					c.SetPlayerPos(11);
					m_gSites[11].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				// Unlisted events leave every seat in the normal color and do not move the player.
				default:
					break;
			}
		}
		else if(Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_PRIVATECINEMA )
		{
			// The private scene uses its own controller type, found on the same tagged object.
			PrivateCinemaController c = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();
			if (c == null)
			{
				return;	
			}
			switch (idx)
			{
				case UIEventIndex.UIEI_ButtonClicked_1:
					c.SetPlayerPos(0);
					m_gSites[0].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_2:
					c.SetPlayerPos(1);
					m_gSites[1].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_3:
					c.SetPlayerPos(2);
					m_gSites[2].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_4:
					c.SetPlayerPos(3);
					m_gSites[3].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_5:
					c.SetPlayerPos(4);
					m_gSites[4].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_6:
					c.SetPlayerPos(5);
					m_gSites[5].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_7:
					c.SetPlayerPos(6);
					m_gSites[6].GetComponent<UIButton>().defaultColor = m_selectColor;
					break;
				case UIEventIndex.UIEI_ButtonClicked_8:
					// Button 8 sets no seat; it replaces this panel with the private cinema
					// control bar and passes the controller's m_transUIPos as the last argument.
					Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, c.m_transUIPos);
					break;
				default:
					break;
			}
		}
	}

	public override void OnKeyBackThis ()
	{
		base.OnKeyBackThis ();
		// Back closes the picker without changing the seat.
		Game.Instance().UIController.CloseUI(UIType);
	}
}
