/*
 * Lets the user swap parts of the current character through popup slots, each wired to a numbered
 * handler. When a create-mode generation finishes, UpdateElements fills one slot per category of
 * the current character from CharacterGenerator.Elements and records which category each slot
 * holds. A selection in a slot looks up its category, passes the new element to the shared
 * generator from DataHolder, and marks a change. Update then regenerates DataHolder's current
 * character on the first frame the generator's config is ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISelectElementArea : MonoBehaviour 
{	
	public GameObject[] GOarrayElement;
	/// <summary>
	/// Maps slot index to category name; it is rebuilt on each create-mode generation, so mappings
	/// from an earlier character do not remain.
	/// </summary>
	Hashtable htblCurrentCharacterDataOrder = new Hashtable();
	
	/// <summary>
	/// ChangeElement clears this flag and the regeneration sets it again, so several changes made
	/// before ConfigReady lead to one Generate call.
	/// </summary>
	bool elementNotChanged = true;
	
	//---------------------------------------
	void Awake()
	{
		InitControl();	
		CharacterGenerator.EvnOnGenerateCharacterDone += HandleOnGenerateCharacterDone;
	}
	
	
	//---------------------------------------
	void OnDestroy()
	{
		CharacterGenerator.EvnOnGenerateCharacterDone -= HandleOnGenerateCharacterDone;
	}
	
	
	//---------------------------------------
	void InitControl()
	{
		for( int i = 0; i < GOarrayElement.Length; i++ )
		{
			GOarrayElement[i].SetActive(false);
		}
	}
	
	
	//---------------------------------------
	void Update()
	{
		if( !elementNotChanged )
		{
			if( DataHolder.Singleton().CharacterGenerator != null && DataHolder.Singleton().CharacterGenerator.ConfigReady )
			{
				elementNotChanged = true;
				DataHolder.Singleton().CurrentGeneratedCharacter = DataHolder.Singleton().CharacterGenerator.Generate( DataHolder.Singleton().CurrentGeneratedCharacter, false );
			}
		}
	}
	
	
	//---------------------------------------
	void ChangeElement( string strCatagory, string elementName )
	{
		if( DataHolder.Singleton().CharacterGenerator != null )
		{
			DataHolder.Singleton().CharacterGenerator.ChangeElement( strCatagory, elementName );
			
			elementNotChanged = false;
		}
	}
	
	
	//---------------------------------------
	void ChangeElement( int nIndex, string elementName )
	{		
		// Slots with no recorded category, such as those unused by the current character, are
		// ignored.
		if( htblCurrentCharacterDataOrder.ContainsKey(nIndex) )
		{
			string strCatagory = htblCurrentCharacterDataOrder[nIndex] as string;
			
			ChangeElement( strCatagory, elementName );
		}
	}
	
	
	//---------------------------------------
	void ChangeElement( int nIndex )
	{
		if( GOarrayElement[nIndex] != null )
		{
			UIPopupList popupListSelection =  GOarrayElement[nIndex].GetComponent<UIPopupList>();
			
			if( popupListSelection != null )
			{
				ChangeElement( nIndex, popupListSelection.value );
			}
		}
	}
	
	
	//---------------------------------------
	void UpdateElements()
	{
		for( int i = 0; i < GOarrayElement.Length; i++ )
		{
			GOarrayElement[i].SetActive(false);		
		}
		
		htblCurrentCharacterDataOrder.Clear();
		
		Dictionary<string, Dictionary<string, List<CharacterElement>>>characterData = CharacterGenerator.Elements;
		// Looked up by the name stored when the character was selected; a name missing from
		// Elements throws KeyNotFoundException.
		Dictionary<string, List<CharacterElement>> elements = characterData[DataHolder.Singleton().CurrentGeneratedCharacterName];

		// Read through IDictionaryEnumerator, so Key and Value come back as objects and are cast
		// below.
		IDictionaryEnumerator enumerator = ( IDictionaryEnumerator )elements.GetEnumerator();

		int nIndex = 0;
		while( enumerator.MoveNext() )
		{			
			if( GOarrayElement[nIndex] != null )
			{
				UIPopupList popupListSelection = GOarrayElement[nIndex].GetComponent<UIPopupList>();
				if( popupListSelection != null )
				{
					// Old items are cleared so a slot never mixes parts from two characters.
					popupListSelection.items.Clear();
					
					List<CharacterElement> characterElement = enumerator.Value as List<CharacterElement>;
					foreach( CharacterElement cTemp in characterElement )
					{
						popupListSelection.items.Add( cTemp.name );
					}
					
					htblCurrentCharacterDataOrder.Add( nIndex, enumerator.Key as string );
					// The shown value is the category name, not one of the listed items, so the
					// slot reads as its category until the user picks a part.
					popupListSelection.value = enumerator.Key as string;
					
					GOarrayElement[nIndex].SetActive(true);
				}
				
				nIndex++;				
			}
		}
	}
	
	
	//---------------------------------------
	void HandleOnGenerateCharacterDone( GameObject generatedObject, bool bCreateMode )
	{
		if( !bCreateMode ) // if is in update mode, ignore
		{
			return;
		}
		
		UpdateElements();
	}
	
	
	//---------------------------------------
	public void OnElementSelectedChange_0()
	{
		ChangeElement(0);
	}

	public void OnElementSelectedChange_1()
	{
		ChangeElement(1);
	}
	
	public void OnElementSelectedChange_2()
	{
		ChangeElement(2);
	}
	
	public void OnElementSelectedChange_3()
	{
		ChangeElement(3);
	}
	
	public void OnElementSelectedChange_4()
	{
		ChangeElement(4);
	}
	
	public void OnElementSelectedChange_5()
	{
		ChangeElement(5);
	}
	
	public void OnElementSelectedChange_6()
	{
		ChangeElement(6);
	}
	
	public void OnElementSelectedChange_7()
	{
		ChangeElement(7);
	}
	
	public void OnElementSelectedChange_8()
	{
		ChangeElement(8);
	}
	
	public void OnElementSelectedChange_9()
	{
		ChangeElement(9);
	}
	
	public void OnElementSelectedChange_10()
	{
		ChangeElement(10);
	}
	
	public void OnElementSelectedChange_11()
	{
		ChangeElement(11);
	}
}
