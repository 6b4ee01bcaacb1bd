using System;
using UnityEngine;

// To define some solid string.
public class StringHolder : ScriptableObject {
	/// <summary>
	/// Serialized with the asset, so the entries are filled in the editor.
	/// </summary>
	public String[] content;
}
