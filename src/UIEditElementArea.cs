/*
 * Drives an editor panel for the clothing on a generated character. The user picks one of seven
 * category buttons, and the panel shows and edits the stored record of the element worn in that
 * category. It also records dependence links between categories. Records live in
 * DataHolder.Singleton().SuitInfoTable under keys built as character name, category name and
 * element name joined by underscores. Per-category link flags are kept in a private table. While
 * relationship mode is on, Update paints the button borders from those flags every frame. Saving
 * writes a "categoryIndex|dressID," list into each active element's record, and loading parses
 * that list back to swap elements.
 */
using UnityEngine;
using System.Collections;

public class UIEditElementArea : MonoBehaviour 
{
	//--------- Button References ---------//
	public	GameObject		GOEB_Hair;
	public	GameObject		GOEB_Head;
	public	GameObject		GOEB_Eyes;
	public	GameObject		GOEB_Upper;
	public	GameObject		GOEB_Lower;
	public	GameObject		GOEB_Body;
	public	GameObject		GOEB_Shoes;
	public	UILabel 		LabelXMLCaption;
	public	UILabel			LabelElementName;
	public	GameObject 		GOSuitInfo;
	public	GameObject 		GONewButton;
	public	UITexture		TextureIcon;
	public	UIToggle		ToggleSelectedable;
	public	UIToggle		ToggleHasDependence;
	public	GameObject		GODependence;
	public	UIToggle		ToggleSwitchDependenceElement;
	public	UIToggle		ToggleEditDependence;
	public	UIToggle		ToggleActiveElement;
	public	UIToggle		TogglePassiveElement;
	public	UIButton		ButtonSaveDependence;
	public	UIToggle		ToggleEditSuitDependenceMode;
	public	GameObject		GODependencePreview;
	public	GameObject		GOLabelNoDependenceCondition;
	public	GameObject		GOButtonLoadDependenceElement;
	public 	UIToggle		ToggleCreateRoleVisible;
	public	UILabel			LabelClothesID;
	
	/// <summary>
	/// One DressDependenceInfo per category, keyed by the boxed CategoryType value. InitControl
	/// adds seven entries, and Hashtable.Add throws on a duplicate key, so InitControl must run
	/// only once per instance. No entry exists for Unknown, so lookups before any selection find
	/// nothing.
	/// </summary>
	private	Hashtable				htblAllElementDependenceInfo	= new Hashtable();
	/// <summary>
	/// Stays Unknown until a category button is pressed. The parameterless refresh, add-new and the
	/// per-category flag handlers do nothing while it is Unknown.
	/// </summary>
	private DataHolder.CategoryType	currentSelectedType				= DataHolder.CategoryType.Unknown;
	
	/// <summary>
	/// Cleared by ChangeElement and set again by Update when it regenerates. Several element swaps
	/// in one frame therefore lead to a single Generate call.
	/// </summary>
	private	bool 					elementNotChanged = true;
	/// <summary>
	/// Name of the element found by the last lookup. OnAddNewSuitElement uses it when creating a
	/// record.
	/// </summary>
	private	string					currentSelectedElementName = string.Empty;


	/// <summary>
	/// Puts the shared editor state into element-property mode and subscribes to generation-done
	/// events; OnDestroy removes that subscription. It hides every dependence panel and clears the
	/// toggles so no category starts in relationship editing.
	/// </summary>
	void InitControl()
	{
		DataHolder.Singleton().CurrentEditorState	= DataHolder.EditorState.ES_EditElementProperty;
		CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;

		if(GOSuitInfo != null)
		{
			GOSuitInfo.SetActive(false);
		}

		if(GONewButton != null)
		{
			GONewButton.SetActive(false);
		}

		if(GODependence != null)
		{
			GODependence.SetActive(false);
		}

		if(GODependencePreview != null)
		{
			GODependencePreview.SetActive(false);
		}

		if(ToggleSwitchDependenceElement != null)
		{
			ToggleSwitchDependenceElement.value = false;
		}

		if(ToggleEditDependence != null)
		{
			ToggleEditDependence.value = false;
		}

		if(ButtonSaveDependence != null)
		{
			ButtonSaveDependence.enabled = false;
		}

		if(ToggleActiveElement != null)
		{
			ToggleActiveElement.value = false;
		}

		if(TogglePassiveElement != null)
		{
			TogglePassiveElement.value = false;
		}

		if(GOButtonLoadDependenceElement != null)
		{
			GOButtonLoadDependenceElement.SetActive(false);
		}

		if(GOLabelNoDependenceCondition != null)
		{
			GOLabelNoDependenceCondition.SetActive(false);
		}

		// Fills the flag table for exactly the seven categories that have buttons in
		// UpdateElementDependenceRelationshipColor.
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Hair,	new DataHolder.DressDependenceInfo());
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Head,	new DataHolder.DressDependenceInfo());
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Upper,	new DataHolder.DressDependenceInfo());
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Lower,	new DataHolder.DressDependenceInfo());
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Body,	new DataHolder.DressDependenceInfo());
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Shoe,	new DataHolder.DressDependenceInfo());
		htblAllElementDependenceInfo.Add(DataHolder.CategoryType.CT_Eye,	new DataHolder.DressDependenceInfo());
	}

	void Awake()
	{
		InitControl();
	}
	
	void OnDestroy()
	{
		// Writes the suit info file before unsubscribing, so edits made through this panel are
		// stored when it is destroyed.
		DataHolder.Singleton().SaveSuitInfoFile();
		CharacterGenerator.EvnOnGenerateCharacterDone -= HandleOnGenerateCharacterDone;
	}

	void Update()
	{
		// In relationship mode, every category whose editing is enabled has its button border
		// recoloured from its flags each frame.
		if(DataHolder.Singleton() != null && DataHolder.Singleton().CurrentEditorState == DataHolder.EditorState.ES_EditRelationshipProperty)
		{
			foreach(DictionaryEntry de in htblAllElementDependenceInfo)
			{
				DataHolder.DressDependenceInfo DependenceInfo = de.Value as DataHolder.DressDependenceInfo;
				if(DependenceInfo != null && DependenceInfo.EditDependenceEnable)
				{
					// Active only gives DRT_Active, passive only gives DRT_Passive and both give
					// DRT_Both. With neither flag set the type stays Unknown, and that value is
					// still passed on for colouring.
					DataHolder.DependenceRelationshipType RelationshipType = DataHolder.DependenceRelationshipType.Unknown;
					if(DependenceInfo.ActiveRelationship && DependenceInfo.PassiveRelationship == false)
					{
						RelationshipType = DataHolder.DependenceRelationshipType.DRT_Active;
					}
					else if(DependenceInfo.ActiveRelationship == false && DependenceInfo.PassiveRelationship)
					{
						RelationshipType = DataHolder.DependenceRelationshipType.DRT_Passive;
					}
					else if(DependenceInfo.ActiveRelationship && DependenceInfo.PassiveRelationship)
					{
						RelationshipType = DataHolder.DependenceRelationshipType.DRT_Both;
					}

					UpdateElementDependenceRelationshipColor((DataHolder.CategoryType)de.Key, RelationshipType);
				}
			}
		}

		// Deferred regeneration: runs only after a ChangeElement call and once the generator
		// reports its config ready. Generate's result replaces CurrentGeneratedCharacter. The done
		// event then reaches HandleOnGenerateCharacterDone, which refreshes the panel.
		if(elementNotChanged == false && DataHolder.Singleton().CharacterGenerator != null && DataHolder.Singleton().CharacterGenerator.ConfigReady)
		{
			elementNotChanged = true;
			DataHolder.Singleton().CurrentGeneratedCharacter = DataHolder.Singleton().CharacterGenerator.Generate(DataHolder.Singleton().CurrentGeneratedCharacter, false);
		}
	}

	/// <summary>
	/// Each category handler highlights its button, then reloads the panel for that category. Eyes
	/// maps to CT_Eye and Shoes to CT_Shoe.
	/// </summary>
	public void OnSelectedElementButton_Hair()
	{
		SelectedElementButton(GOEB_Hair);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Hair);
	}

	public void OnSelectedElementButton_Head()
	{
		SelectedElementButton(GOEB_Head);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Head);
	}
	
	public void OnSelectedElementButton_Eyes()
	{
		SelectedElementButton(GOEB_Eyes);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Eye);
	}
	
	public void OnSelectedElementButton_Upper()
	{
		SelectedElementButton(GOEB_Upper);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Upper);
	}
	
	public void OnSelectedElementButton_Lower()
	{
		SelectedElementButton(GOEB_Lower);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Lower);
	}
	
	public void OnSelectedElementButton_Body()
	{
		SelectedElementButton(GOEB_Body);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Body);
	}
	
	public void OnSelectedElementButton_Shoes()
	{
		SelectedElementButton(GOEB_Shoes);
		UpdateCurrentCategoryElement(DataHolder.CategoryType.CT_Shoe);
	}
	
	/// <summary>
	/// Forwards the click to the button's UIButtonBorderColor. It does nothing if the button or
	/// that component is missing.
	/// </summary>
	void SelectedElementButton(GameObject goButton)
	{
		if(goButton != null)
		{
			UIButtonBorderColor uibbc = goButton.GetComponent<UIButtonBorderColor>();
			if(uibbc != null)
			{
				uibbc.OnButtonClicked();
			}
		}
	}

	public void OnSelectedXMLFileButtonClicked()
	{
		// Always loads dress.xml directly under Application.dataPath.
		LoadSuitXMLFile(Application.dataPath + "/" + "dress.xml");
	}

	void LoadSuitXMLFile(string strFileName)
	{
		// The caption shows "XML" in black on success and "!" in red on failure.
		bool bSucceeded = DataHolder.Singleton().LoadSuitInfoFile(strFileName);
		if(bSucceeded)
		{
			if(LabelXMLCaption != null)
			{
				LabelXMLCaption.text	= "XML";
				LabelXMLCaption.color	= Color.black;
			}
		}
		else
		{
			if(LabelXMLCaption != null)
			{
				LabelXMLCaption.text	= "!";
				LabelXMLCaption.color	= Color.red;
			}
		}
	}

	/// <summary>
	/// Needs all four references, otherwise nothing changes. It hides both panels first and then
	/// shows at most one. In suit dependence mode with the has-dependence toggle on, GODependence
	/// follows the current record's HasDependence. Outside that mode the preview is shown.
	/// </summary>
	void UpdateDependenceControlState()
	{
		if(ToggleEditSuitDependenceMode != null && ToggleHasDependence != null && GODependence != null && GODependencePreview != null)
		{
			GODependence.SetActive(false);
			GODependencePreview.SetActive(false);
			if(ToggleEditSuitDependenceMode.value)
			{
				if(ToggleHasDependence.value)
				{
					GODependence.SetActive(DataHolder.Singleton().CurrentDressItemInfo.HasDependence);
				}
			}
			else
			{
				GODependencePreview.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns without touching the selection when no generator exists. Otherwise it finds the
	/// configuration entry whose key equals the category's name and stops at the first match. For
	/// character A, category name B and element C the record key is "A_B_C".
	/// </summary>
	void UpdateCurrentCategoryElement(DataHolder.CategoryType type)
	{
		if(DataHolder.Singleton().CharacterGenerator == null)
		{
			return;
		}
	
		currentSelectedType = type;
	
		foreach (DictionaryEntry de in DataHolder.Singleton().CharacterGenerator.CurrentConfiguration)
		{
			if((de.Key as string).CompareTo(DataHolder.GetCategoryNameByType(type))==0)
			{
				CharacterElement element = de.Value as CharacterElement;
				if(element!=null)
				{
					currentSelectedElementName = element.name;

					if(this.LabelElementName!=null)
					{
						this.LabelElementName.text = element.name;
					}

					string strDressItemKey = DataHolder.Singleton().CurrentGeneratedCharacterName+"_"+(de.Key as string)+"_"+element.name;
					if(DataHolder.Singleton().SuitInfoTable.ContainsKey(strDressItemKey))
					{
						// The found record becomes the shared CurrentDressItemInfo, which the
						// toggle handlers below write into.
						DataHolder.Singleton().CurrentDressItemInfo = DataHolder.Singleton().SuitInfoTable[strDressItemKey] as DataHolder.DressItemInfo;
						SetSuitInfoVisible(true);
						UpdateCurrentElementIcon(DataHolder.Singleton().SuitInfoTable[strDressItemKey] as DataHolder.DressItemInfo);

						if(ToggleSelectedable != null)
						{
							ToggleSelectedable.value = DataHolder.Singleton().CurrentDressItemInfo.Selectedable;
						}

						if(ToggleHasDependence != null)
						{
							ToggleHasDependence.value = DataHolder.Singleton().CurrentDressItemInfo.HasDependence;
						}
						if(ToggleCreateRoleVisible != null)
						{
							ToggleCreateRoleVisible.value = DataHolder.Singleton().CurrentDressItemInfo.CreateRoleVisible;
						}

						// The edit and active toggles are switched on only when the record has
						// HasDependence and a non-empty condition. Otherwise their previous state
						// is left as it was.
						if(DataHolder.Singleton().CurrentDressItemInfo.HasDependence && string.IsNullOrEmpty(DataHolder.Singleton().CurrentDressItemInfo.DependentCondition) == false)
						{
							if(ToggleEditDependence != null)
							{
								ToggleEditDependence.enabled = true;
								ToggleEditDependence.value = true;
							}
							if(ToggleActiveElement != null)
							{
								ToggleActiveElement.enabled = true;
								ToggleActiveElement.value = true;
							}
						}

						if(LabelClothesID != null)
						{
							LabelClothesID.text = System.Convert.ToString(DataHolder.Singleton().CurrentDressItemInfo.DressID);
						}

						// A non-empty stored condition shows the load button; an empty one shows
						// the no-condition label.
						UpdateDependenceElementState(string.IsNullOrEmpty(DataHolder.Singleton().CurrentDressItemInfo.DependentCondition) == false);
					}
					else
					{
						// No record for this element: the New button replaces the suit info. The
						// icon keeps its old texture because UpdateCurrentElementIcon ignores
						// null.
						SetSuitInfoVisible(false);
						UpdateCurrentElementIcon(null);
					}

					break;
				}
			}
		}

		// Syncs the three relationship toggles from this category's stored flags, even when no
		// matching element or record was found.
		if(currentSelectedType != DataHolder.CategoryType.Unknown)
		{
			UpdateCurrentDependenceRelationshipInfo(currentSelectedType);
		}
	}

	public void OnSelectedableCheckChanged()
	{
		if(ToggleSelectedable != null)
		{
			DataHolder.Singleton().CurrentDressItemInfo.Selectedable = ToggleSelectedable.value;
		}
	}

	/// <summary>
	/// Re-runs the lookup for the remembered category. Regeneration calls it so the panel follows
	/// the new character.
	/// </summary>
	public void UpdateCurrentCategoryElement()
	{
		if(currentSelectedType != DataHolder.CategoryType.Unknown)
			UpdateCurrentCategoryElement(currentSelectedType);
	}

	/// <summary>
	/// A null record leaves the icon texture unchanged.
	/// </summary>
	public void UpdateCurrentElementIcon(DataHolder.DressItemInfo info)
	{
		if(info != null)
			SetTextureIcon(info.Icon);
	}

	/// <summary>
	/// The disk check uses Application.dataPath, which in the Unity editor is the project's Assets
	/// folder. The load uses the Resources-relative path without the extension. If the file is
	/// missing, the texture named "null" from the same folder is used instead.
	/// </summary>
	void SetTextureIcon(string strIconName)
	{
        string str = Application.dataPath + "/Resources/Texture/ClothesIcon/" + strIconName + ".png";
		if(System.IO.File.Exists(str) && this.TextureIcon != null)
		{
			Texture2D objIconTexture = Resources.Load("Texture/ClothesIcon/"+strIconName) as Texture2D;
			if(objIconTexture != null)
				this.TextureIcon.mainTexture = objIconTexture;
		}
		else
		{
            Texture2D objIconTexture = Resources.Load("Texture/ClothesIcon/null") as Texture2D;
			if(objIconTexture != null)
				this.TextureIcon.mainTexture = objIconTexture;
		}
	}

	void HandleOnGenerateCharacterDone (GameObject generatedObject, bool bCreateMode)
	{
		UpdateCurrentCategoryElement();
	}

	/// <summary>
	/// Suit info and the New button are always shown in opposite states.
	/// </summary>
	void SetSuitInfoVisible(bool bVisible)
	{
		if(GOSuitInfo != null)
		{
			GOSuitInfo.SetActive(bVisible);
		}

		if(GONewButton != null)
		{
			GONewButton.SetActive(!bVisible);
		}
	}

	public void OnClickChangeIcon()
	{
	}

	/// <summary>
	/// Stores the toggle into the current record, then recomputes which dependence panel is
	/// visible.
	/// </summary>
	public void OnEnableHasDependenceRelationship()
	{
		if(ToggleHasDependence != null)
		{
			DataHolder.Singleton().CurrentDressItemInfo.HasDependence = ToggleHasDependence.value;
			UpdateDependenceControlState();
		}
	}
	
	public void OnEnableCreateRoleVisible()
	{
		if(ToggleCreateRoleVisible != null)
		{
			DataHolder.Singleton().CurrentDressItemInfo.CreateRoleVisible = ToggleCreateRoleVisible.value;
		}
	}

	/// <summary>
	/// Stores the edit flag for the selected category and enables the save button to match. Turning
	/// it on enables the active and passive toggles and reloads them from the stored flags. Turning
	/// it off clears all three stored flags and unchecks and disables both toggles, so Update stops
	/// colouring that category.
	/// </summary>
	public void OnCheckboxValueChanged_EditDependence()
	{
		if(ToggleEditDependence != null)
		{
			if(htblAllElementDependenceInfo.ContainsKey(currentSelectedType))
			{
				DataHolder.DressDependenceInfo DependenceInfo = htblAllElementDependenceInfo[currentSelectedType] as DataHolder.DressDependenceInfo;
				if(DependenceInfo != null)
				{
					DependenceInfo.EditDependenceEnable = ToggleEditDependence.value;
				}
			}

			if(ButtonSaveDependence != null)
			{
				ButtonSaveDependence.enabled = ToggleEditDependence.value;
			}

			if(ToggleEditDependence.value)
			{
				if(ToggleActiveElement != null)
				{
					ToggleActiveElement.enabled = true;
				}
				if(TogglePassiveElement != null)
				{
					TogglePassiveElement.enabled = true;
				}
				UpdateCurrentDependenceRelationshipInfo(currentSelectedType);
			}
			else
			{
				ResetDependenceRelationsipInfo(currentSelectedType);
				if(ToggleActiveElement != null)
				{
					ToggleActiveElement.value = false;
					ToggleActiveElement.enabled = false;
				}
				if(TogglePassiveElement != null)
				{
					TogglePassiveElement.value = false;
					TogglePassiveElement.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Records the active flag for the selected category only. It does nothing while no category is
	/// selected, because Unknown has no entry.
	/// </summary>
	public void OnCheckboxValueChanged_Active()
	{
		if(ToggleActiveElement != null)
		{
			if(htblAllElementDependenceInfo.ContainsKey(currentSelectedType))
			{
                DataHolder.DressDependenceInfo DependenceInfo = htblAllElementDependenceInfo[currentSelectedType] as DataHolder.DressDependenceInfo;
				if(DependenceInfo != null)
				{
					DependenceInfo.ActiveRelationship = ToggleActiveElement.value;
				}
			}
		}
	}

	/// <summary>
	/// Same as the active handler, but for the passive flag.
	/// </summary>
	public void OnCheckboxValueChanged_Passive()
	{
		if(TogglePassiveElement != null)
		{
			if(htblAllElementDependenceInfo.ContainsKey(currentSelectedType))
			{
				DataHolder.DressDependenceInfo DependenceInfo = htblAllElementDependenceInfo[currentSelectedType] as DataHolder.DressDependenceInfo;
				if(DependenceInfo != null)
				{
					DependenceInfo.PassiveRelationship = TogglePassiveElement.value;
				}
			}
		}
	}

	/// <summary>
	/// Switches the shared editor state. Leaving relationship mode clears button border colours
	/// through DataHolder and disables the relationship controls. Entering it enables them. Panel
	/// visibility is recomputed in both cases.
	/// </summary>
	public void OnCheckboxValueChanged_EditSuitDependenceMode()
	{
		if(ToggleEditSuitDependenceMode != null)
		{
			DataHolder.Singleton().CurrentEditorState = ToggleEditSuitDependenceMode.value ? DataHolder.EditorState.ES_EditRelationshipProperty : DataHolder.EditorState.ES_EditElementProperty;
			if(DataHolder.Singleton().CurrentEditorState == DataHolder.EditorState.ES_EditElementProperty)
			{
				DataHolder.OnClearButtonBorderColor();
				SetDependenceRelationshipControlsEnable(false);
			}
			else
			{
				SetDependenceRelationshipControlsEnable(true);
			}
			UpdateDependenceControlState();
		}
	}

	/// <summary>
	/// Creates a record for the current element, passing an empty string, the element name and a
	/// flag. The flag is true unless the name contains "girl", and that check is case-sensitive.
	/// </summary>
	public void OnAddNewSuitElement()
	{
        if (currentSelectedType != DataHolder.CategoryType.Unknown)
		{		
			DataHolder.Singleton().AddNewSuitElement(currentSelectedType, DataHolder.Singleton().CurrentGeneratedCharacterName, string.Empty, currentSelectedElementName, currentSelectedElementName.Contains("girl") == false, DataHolder.Singleton().CurrentGenerateCharacterIndex);
		}
	}

	/// <summary>
	/// Every category that has editing enabled and is marked active gets its record's
	/// DependentCondition overwritten. The new value is built from the passive categories.
	/// Categories with no current element or no record are skipped.
	/// </summary>
	public void OnSaveDependentCondition()
	{
		foreach(DictionaryEntry de in htblAllElementDependenceInfo)
		{
			DataHolder.DressDependenceInfo DependenceInfo = de.Value as DataHolder.DressDependenceInfo;
			if(DependenceInfo != null && DependenceInfo.EditDependenceEnable && DependenceInfo.ActiveRelationship)
			{
                DataHolder.CategoryType type = (DataHolder.CategoryType)de.Key;
				CharacterElement element = DataHolder.Singleton().GetCurrentCharacterElementByCategory(type);
                if (element != null)
				{
					string strDressItemKey = DataHolder.Singleton().CurrentGeneratedCharacterName+"_"+DataHolder.GetCategoryNameByType(type)+"_"+element.name;
					if(DataHolder.Singleton().SuitInfoTable.ContainsKey(strDressItemKey))
					{
						DataHolder.DressItemInfo info = DataHolder.Singleton().SuitInfoTable[strDressItemKey] as DataHolder.DressItemInfo;
						if(info != null)
						{
							info.DependentCondition = GetElementDependenceCoditionResult(type);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Needs both references. It shows exactly one of the load button or the no-condition label.
	/// </summary>
	void UpdateDependenceElementState(bool bHasDependence)
	{
		if(GOButtonLoadDependenceElement != null && GOLabelNoDependenceCondition != null)
		{
			GOButtonLoadDependenceElement.SetActive(false);
			GOLabelNoDependenceCondition.SetActive(false);
			if(bHasDependence)
			{
				GOButtonLoadDependenceElement.SetActive(true);
			}
			else
			{
				GOLabelNoDependenceCondition.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Joins each other category that has editing enabled and is marked passive into
	/// "index|DressID," pieces. The category passed in is left out. Example: passive categories
	/// with indices 1 and 4 and dress IDs 12 and 30 give "1|12,4|30,". Order follows Hashtable
	/// enumeration. The trailing comma leaves an empty piece, which the loader skips.
	/// </summary>
	string GetElementDependenceCoditionResult(DataHolder.CategoryType type)
	{
		string strResult = string.Empty;
		foreach(DictionaryEntry de in htblAllElementDependenceInfo)
		{
			DataHolder.DressDependenceInfo dependenceInfo = de.Value as DataHolder.DressDependenceInfo;
            if (dependenceInfo != null && dependenceInfo.EditDependenceEnable && dependenceInfo.PassiveRelationship)
			{
				DataHolder.CategoryType categoryType = (DataHolder.CategoryType)de.Key;
				if(categoryType != type)
				{
					CharacterElement element = DataHolder.Singleton().GetCurrentCharacterElementByCategory(categoryType);
                    if (element != null)
					{
						string strDressItemKey = DataHolder.Singleton().CurrentGeneratedCharacterName+"_"+DataHolder.GetCategoryNameByType(categoryType)+"_"+element.name;
						if(DataHolder.Singleton().SuitInfoTable.ContainsKey(strDressItemKey))
						{
							DataHolder.DressItemInfo info = DataHolder.Singleton().SuitInfoTable[strDressItemKey] as DataHolder.DressItemInfo;
							strResult += string.Format("{0}|{1},", DataHolder.GetCategoryIndexByType(categoryType), info.DressID);
						}
					}
				}
			}
		}
		return strResult;
	}

	/// <summary>
	/// Clears the edit, active and passive flags. The only caller passes currentSelectedType.
	/// </summary>
	void ResetDependenceRelationsipInfo(DataHolder.CategoryType categoryType)
	{
		if(htblAllElementDependenceInfo.ContainsKey(categoryType))
		{
			DataHolder.DressDependenceInfo DependenceInfo = htblAllElementDependenceInfo[currentSelectedType] as DataHolder.DressDependenceInfo;
			if(DependenceInfo != null)
			{
				DependenceInfo.EditDependenceEnable = false;
				DependenceInfo.ActiveRelationship = false;
				DependenceInfo.PassiveRelationship = false;
			}
		}
	}

	/// <summary>
	/// Enables or disables the four relationship controls together.
	/// </summary>
	void SetDependenceRelationshipControlsEnable(bool bEnable)
	{
		if(ToggleEditDependence != null)
		{
			ToggleEditDependence.enabled = bEnable;
		}
		if(ToggleActiveElement != null)
		{
			ToggleActiveElement.enabled = bEnable;
		}
		if(TogglePassiveElement != null)
		{
			TogglePassiveElement.enabled = bEnable;
		}

		if(ButtonSaveDependence != null)
		{
			ButtonSaveDependence.enabled = bEnable;
		}
	}

	/// <summary>
	/// Copies the stored flags into the three toggles. It needs all three toggle references.
	/// </summary>
	void UpdateCurrentDependenceRelationshipInfo(DataHolder.CategoryType categoryType)
	{
		if(htblAllElementDependenceInfo.ContainsKey(categoryType))
		{
			DataHolder.DressDependenceInfo dependenceInfo = htblAllElementDependenceInfo[currentSelectedType] as DataHolder.DressDependenceInfo;
			if(dependenceInfo != null && ToggleEditDependence != null && ToggleActiveElement != null && TogglePassiveElement != null)
			{
				ToggleEditDependence.value = dependenceInfo.EditDependenceEnable;
				ToggleActiveElement.value = dependenceInfo.ActiveRelationship;
				TogglePassiveElement.value = dependenceInfo.PassiveRelationship;
			}
		}
	}

	/// <summary>
	/// Maps the category to its button and sets that button's border to the colour DataHolder gives
	/// for the relationship type. Other categories, a missing button or a missing component do
	/// nothing.
	/// </summary>
	void UpdateElementDependenceRelationshipColor(DataHolder.CategoryType categoryType, DataHolder.DependenceRelationshipType drt)
	{
		UIButtonBorderColor uibb = null;
		switch(categoryType)
		{
		case DataHolder.CategoryType.CT_Hair:
			if(GOEB_Hair != null)
			{
				uibb = GOEB_Hair.GetComponent<UIButtonBorderColor>();
			}
			break;
		case DataHolder.CategoryType.CT_Head:
			if(GOEB_Head != null)
			{
				uibb = GOEB_Head.GetComponent<UIButtonBorderColor>();
			}
			break;
		case DataHolder.CategoryType.CT_Upper:
			if(GOEB_Upper != null)
			{
				uibb = GOEB_Upper.GetComponent<UIButtonBorderColor>();
			}
			break;
		case DataHolder.CategoryType.CT_Lower:
			if(GOEB_Lower != null)
			{
				uibb = GOEB_Lower.GetComponent<UIButtonBorderColor>();
			}
			break;
		case DataHolder.CategoryType.CT_Body:
			if(GOEB_Body != null)
			{
				uibb = GOEB_Body.GetComponent<UIButtonBorderColor>();
			}
			break;
		case DataHolder.CategoryType.CT_Shoe:
			if(GOEB_Shoes != null)
			{
				uibb = GOEB_Shoes.GetComponent<UIButtonBorderColor>();
			}
			break;
		case DataHolder.CategoryType.CT_Eye:
			if(GOEB_Eyes != null)
			{
				uibb = GOEB_Eyes.GetComponent<UIButtonBorderColor>();
			}
			break;
		}

		if(uibb != null)
		{
			uibb.SetRelationshipColor(DataHolder.GetDependenceRelationshipColorByType(drt));
		}
	}

	public void OnClickedLoadDependenceCondition()
	{
		OnLoadDependenceElements(currentSelectedType);
	}

	/// <summary>
	/// Swaps the element in the generator and marks the character for regeneration on the next
	/// Update.
	/// </summary>
	void ChangeElement(string strCategoryName, string strElementName)
	{
		if(DataHolder.Singleton().CharacterGenerator != null)
		{
			DataHolder.Singleton().CharacterGenerator.ChangeElement(strCategoryName, strElementName);
			elementNotChanged = false;
		}
	}

	/// <summary>
	/// Parses the current record's DependentCondition, split on commas. Each piece with a '|' gives
	/// a category number before it and a clothes ID after it. Example: "1|12,4|30," yields (1,12)
	/// and (4,30), and the empty last piece is skipped. A parse error is logged, and any value
	/// still -1 skips that piece. Each found record's own category and element names drive the
	/// swap.
	/// </summary>
	public void OnLoadDependenceElements(DataHolder.CategoryType type)
	{
        DataHolder.DressItemInfo info = DataHolder.Singleton().CurrentDressItemInfo;
        if (info != null)
		{
			string[] arrDependenceConditionInfos = info.DependentCondition.Split(',');
			foreach(string conditionPair in arrDependenceConditionInfos)
			{
				if(conditionPair.IndexOf('|') != -1)
				{
					int category = -1;
					int clothesID = -1;
					try
					{
						category	= System.Convert.ToInt32(conditionPair.Substring(0, conditionPair.IndexOf('|')));
						clothesID	= System.Convert.ToInt32(conditionPair.Substring(conditionPair.IndexOf('|')+1));
					}
					catch (System.Exception e)
					{
						Debug.LogError(e.Message);
					}

					if(category != -1 && clothesID != -1)
					{
						DataHolder.DressItemInfo loadInfo = DataHolder.Singleton().GetSuitItemInfoBySuitID(clothesID);
						if(loadInfo != null)
						{
							ChangeElement(loadInfo.CategoryName, loadInfo.ElementName);
						}
					}
				}
			}
		}
	}
}
