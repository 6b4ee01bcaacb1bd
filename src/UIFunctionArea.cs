/*
 * Drives the character preview screen. On start it reads the export folder from config.xml into
 * CharacterGenerator.ExtAssetsPath, waits for CharacterGenerator.ReadyToUse and fills the
 * character popup. Picking a name builds a generator with a random config and sets two flags.
 * Update then waits until that generator's ConfigReady, creates the character under the preview
 * node once, and after that rebuilds the same object in place. The preview, animation and element
 * areas stay hidden until a create-mode generation is reported, and the generator, name and index
 * are shared through DataHolder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class UIFunctionArea : MonoBehaviour
{
	public GameObject GoButtonLoadCharacterDB;
	public GameObject GoPopupListSelectPreviewCharacter;
	
	public GameObject GoPreviewNode;
	public GameObject GoPreviewArea;
	public GameObject GoCharacterAnimationArea;	
	public GameObject GoChangeCharacterElementArea;
	
	/// <summary>
	/// The character currently shown; a new selection replaces it, and other changes rebuild it in
	/// place.
	/// </summary>
	GameObject GoCharacter = null;
    UIPopupList popupListSelPreviewCharacter = null;
	UIButton buttonLoadCharacterDB = null;
	
	CharacterGenerator generator = null;
	/// <summary>
	/// False while a config change has not yet been turned into a character; Update sets it back to
	/// true when it generates.
	/// </summary>
	bool usingLatestConfig = true;
	/// <summary>
	/// Chooses whether the next generation destroys and creates a new object or regenerates
	/// GoCharacter; it is consumed by that generation.
	/// </summary>
	bool newCharacterRequested = true;

	//---------------------------------------
	void Start ()
	{		
		// Both handlers are removed in OnDestroy, so these static events keep no reference to a
		// destroyed component.
		CharacterExporter.EvnOnCharacterDatabaseLoadedDone += HandleOnCharacterDatabaseLoadedDone;
		CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;
		
		InitControl();
		
		if( GoPreviewNode != null )
		{
			DataHolder.Singleton().PreviewNode = GoPreviewNode;
		}
		
		// The asset path is set before the database wait starts, because the coroutine only polls
		// CharacterGenerator.ReadyToUse.
		LoadCharacterDBData();
		new EditorTask( LoadCharacterDatabase() );
	}

	//---------------------------------------
	void OnDestroy()
	{
		CharacterExporter.EvnOnCharacterDatabaseLoadedDone -= HandleOnCharacterDatabaseLoadedDone;
		CharacterGenerator.EvnOnGenerateCharacterDone -= HandleOnGenerateCharacterDone;
	}

	//---------------------------------------
	void Update () 
	{
		if( generator == null )
		{
			return;
		}
		
		// Each guard leaves the current character untouched when there is no generator yet,
		// nothing pending, or the config is not ready. Generation therefore happens once, on the
		// first frame the config is ready after a request.
		if( usingLatestConfig )
		{
			return;
		}
		
		if( !generator.ConfigReady )
		{
			return;
		}
		
		usingLatestConfig = true;

		if( newCharacterRequested )
		{
			// A new selection discards the previous object and parents the fresh one at the
			// preview node's origin.
			Destroy( GoCharacter );
			GoCharacter = generator.Generate();			
			GoCharacter.transform.parent = GoPreviewNode.transform;
			GoCharacter.transform.localPosition = Vector3.zero;
			GoCharacter.transform.localRotation = new Quaternion(0, 180.0f, 0, 1); // default turn face to camera
			newCharacterRequested = false;
		}
		else 
		{
			GoCharacter = generator.Generate( GoCharacter, true );	
		}
	}
	
	
	//---------------------------------------
	void InitControl()
	{
		if( GoPopupListSelectPreviewCharacter != null )
		{
			popupListSelPreviewCharacter = GoPopupListSelectPreviewCharacter.GetComponent<UIPopupList>();
		}		
	
		if( GoButtonLoadCharacterDB != null )
		{
			buttonLoadCharacterDB = GoButtonLoadCharacterDB.GetComponent<UIButton>();
			GoButtonLoadCharacterDB.SetActive( false );
		}
		
		if( buttonLoadCharacterDB != null )
		{
			// The button is hidden either way; this only records whether the database had already
			// finished loading.
			buttonLoadCharacterDB.enabled = !CharacterExporter.DatabaseLoadedDone;
		}
		
		if( popupListSelPreviewCharacter != null )
		{
			popupListSelPreviewCharacter.enabled = false;
		}
		
		if( GoPreviewArea != null )
		{
			GoPreviewArea.SetActive( false );
		}
		
		if( GoPreviewNode != null )
		{
			GoPreviewNode.SetActive(false);
		}
		
		if( GoCharacterAnimationArea != null )
		{
			GoCharacterAnimationArea.SetActive(false);	
		}
		
		if( GoChangeCharacterElementArea != null )
		{
			GoChangeCharacterElementArea.SetActive(false);
		}
	}
	
	
	//---------------------------------------
   	void UpdateAvailableCharacters( List<string> availableCharacters )
	{
		if( popupListSelPreviewCharacter != null )
		{
			popupListSelPreviewCharacter.items = availableCharacters;
		
			// The popup is enabled only after names have been supplied.
			popupListSelPreviewCharacter.enabled = true;
		}
	}
	
	
	//---------------------------------------
	void CreateCharacter( string characterName )
	{		
		// Each selection gets a new random config. Setting usingLatestConfig to false hands the
		// build to Update instead of generating here.
		generator = CharacterGenerator.CreateWithRandomConfig( characterName );
		usingLatestConfig = false;
	   	newCharacterRequested = true;

		DataHolder.Singleton().CharacterGenerator = generator;
	}
	
	
	//---------------------------------------
	void HandleOnCharacterDatabaseLoadedDone( List<string> availableCharacters )
	{
		UpdateAvailableCharacters( availableCharacters );
	}
	
	
	//---------------------------------------
	IEnumerator LoadCharacterDatabase()
	{
		// Runs as an EditorTask from Start. It waits each frame until CharacterGenerator.ReadyToUse,
		// then lists the available characters.
		while (!CharacterGenerator.ReadyToUse)
		{
			// Yielding 0 waits one frame per check, with no timeout.
			yield return 0;
		}

		DataHolder.Singleton().LoadCharacterDatabaseSuccessful();
		UpdateAvailableCharacters( CharacterGenerator.AvailableCharacters );
	}
	
	
	//---------------------------------------
	void LoadCharacterDBData( )
	{		
		string xmlFileName = Application.dataPath + "/" +  "config.xml";
		string loadCharacterDBPath = string.Empty;		
		try
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs or entities referenced by the file are not fetched.
			doc.XmlResolver = null;
			doc.Load( xmlFileName ); 			
			
			// Reads ExportFolder from the first child of the root element. A missing file, node or
			// attribute throws, is logged, and leaves the path empty.
			loadCharacterDBPath = doc.DocumentElement.FirstChild.Attributes.GetNamedItem( "ExportFolder" ).Value;
		}
		catch( System.Exception ex )
		{
			Debug.LogError( ex.Message );
		}
		
		CharacterGenerator.ExtAssetsPath = loadCharacterDBPath;
	}
	
	
	//---------------------------------------
	void HandleOnGenerateCharacterDone( GameObject generatedObject, bool bCreateMode )
	{
		if( !bCreateMode ) // update mode, do nothing
		{
			return;
		}
		
		if( GoPreviewNode != null )
		{
			GoPreviewNode.SetActive(true);
		}
		
		if( GoPreviewArea != null )
		{
			GoPreviewArea.SetActive( true );
		}
		
		// Only creation shows the panels; updates leave them as they are.
		DataHolder.Singleton().CurrentGeneratedCharacter = generatedObject;
		if( GoCharacterAnimationArea != null )
		{
			GoCharacterAnimationArea.SetActive(true);
		}
		
		if( GoChangeCharacterElementArea != null )
		{
			GoChangeCharacterElementArea.SetActive(true);
		}
	}

	//---------------------------------------
	public void OnCharacterSelectionChanged()
	{		
		if( popupListSelPreviewCharacter != null )
		{					
			string strCurrentCharacterName = popupListSelPreviewCharacter.value;			
			Debug.Log( "current load character: " + strCurrentCharacterName );
			
			DataHolder.Singleton().CurrentGeneratedCharacterName = strCurrentCharacterName;				
			int nIndex = 0;
			// Empty entries are skipped and not counted, so the index is the position among
			// non-empty names. For example, items "", "A", "B" with value "B" give 1, and with no
			// match the index ends at the count of non-empty names.
			foreach( string strTemp in popupListSelPreviewCharacter.items )
			{
				if( string.IsNullOrEmpty( strTemp ) )
				{
					continue;					
				}
				if( strTemp.CompareTo( popupListSelPreviewCharacter.value ) == 0 )
				{
					break;
				}
				
				nIndex ++;
			}
			DataHolder.Singleton().CurrentGenerateCharacterIndex = nIndex;
			
			CreateCharacter( strCurrentCharacterName );
		}
	}
	
	//---------------------------------------
	public void OnLoadCharacterDatabase()
	{
		// Rereads the export folder and disables the button; the database wait started in Start is
		// not restarted.
		LoadCharacterDBData();
		
		if( buttonLoadCharacterDB != null )
		{
			buttonLoadCharacterDB.enabled = false;
		}
	}	
}
