// Stands in for `CharacterGenerator` of Unity's Character Customization example as the game modified it (config strings, ChangeElement overloads, Generate into an existing object, the generate-done event, the catalogue of characters and elements).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds characters from a configuration: for each category of a character, at most one of its
/// elements. The characters, their categories and elements come from the catalogue, a plain text
/// file "characters.txt" in StreamingAssets (or in ExtAssetsPath when that folder has one): one
/// "character|category|element" line per element, in order; blank lines and lines starting with
/// '#' are skipped. A configuration string is "character|category|element|category|element|...".
/// A generated character is a GameObject named after the character, with an Animator, one child
/// per chosen element, named after the element, in catalogue order, and (as the example combines
/// the parts into one skinned mesh) a SkinnedMeshRenderer with one material per chosen element,
/// named after it.
/// </summary>
public partial class CharacterGenerator
{
    public const string CatalogueFileName = "characters.txt";

    public delegate void Delegate_GenerateCharacterDone(GameObject generatedObject, bool bCreateMode);

    /// <summary>
    /// Raised after each Generate with the character and whether it was newly created (Generate())
    /// or the flag given to Generate(GameObject, bool).
    /// </summary>
    public static event Delegate_GenerateCharacterDone EvnOnGenerateCharacterDone;

    private static Dictionary<string, Dictionary<string, List<CharacterElement>>> elements;
    private static List<string> availableCharacters = new List<string>();
    private static string extAssetsPath = string.Empty;
    private static bool loadFailed;

    private readonly string characterName;
    private readonly Hashtable currentConfiguration = new Hashtable();

    private CharacterGenerator(string characterName)
    {
        this.characterName = characterName;
    }

    /// <summary>
    /// The folder of an outside character database; setting it loads the catalogue again.
    /// </summary>
    public static string ExtAssetsPath
    {
        get { return extAssetsPath; }
        set
        {
            extAssetsPath = value ?? string.Empty;
            elements = null;
            loadFailed = false;
            EnsureLoaded();
        }
    }

    /// <summary>
    /// True once the catalogue has been read.
    /// </summary>
    public static bool ReadyToUse
    {
        get
        {
            EnsureLoaded();
            return elements != null;
        }
    }

    /// <summary>
    /// character → category → elements, in catalogue order (empty when there is no catalogue).
    /// </summary>
    public static Dictionary<string, Dictionary<string, List<CharacterElement>>> Elements
    {
        get
        {
            EnsureLoaded();
            return elements ?? new Dictionary<string, Dictionary<string, List<CharacterElement>>>();
        }
    }

    public static List<string> AvailableCharacters
    {
        get
        {
            EnsureLoaded();
            return availableCharacters;
        }
    }

    /// <summary>
    /// A generator for the configuration string; null when the string is empty or names no known
    /// character. Unknown categories or elements in it are skipped.
    /// </summary>
    public static CharacterGenerator CreateWithConfig(string config)
    {
        if (string.IsNullOrEmpty(config) || !ReadyToUse)
        {
            return null;
        }
        string[] parts = config.Split('|');
        if (!elements.ContainsKey(parts[0]))
        {
            Debug.LogWarning("CharacterGenerator: unknown character in config \"" + config + "\"");
            return null;
        }
        CharacterGenerator generator = new CharacterGenerator(parts[0]);
        for (int i = 1; i + 1 < parts.Length; i += 2)
        {
            generator.ChangeElement(parts[i], parts[i + 1]);
        }
        return generator;
    }

    /// <summary>
    /// A generator with a random element in each category of the character; null for an unknown
    /// character.
    /// </summary>
    public static CharacterGenerator CreateWithRandomConfig(string character)
    {
        if (!ReadyToUse || character == null || !elements.ContainsKey(character))
        {
            Debug.LogWarning("CharacterGenerator: unknown character \"" + character + "\"");
            return null;
        }
        CharacterGenerator generator = new CharacterGenerator(character);
        foreach (KeyValuePair<string, List<CharacterElement>> category in elements[character])
        {
            if (category.Value.Count > 0)
            {
                generator.currentConfiguration[category.Key] = category.Value[Random.Range(0, category.Value.Count)];
            }
        }
        return generator;
    }

    /// <summary>
    /// category → chosen CharacterElement.
    /// </summary>
    public Hashtable CurrentConfiguration
    {
        get { return currentConfiguration; }
    }

    /// <summary>
    /// The parts of the configuration are all at hand (they are read with the catalogue).
    /// </summary>
    public bool ConfigReady
    {
        get { return elements != null; }
    }

    public float CurrentConfigProgress
    {
        get { return ConfigReady ? 1f : 0f; }
    }

    /// <summary>
    /// Chooses the next (or previous) element of the category, going round.
    /// </summary>
    public void ChangeElement(string category, bool next)
    {
        List<CharacterElement> list = CategoryList(category);
        if (list == null || list.Count == 0)
        {
            return;
        }
        int index = list.IndexOf(currentConfiguration[category] as CharacterElement);
        if (index < 0)
        {
            index = next ? 0 : list.Count - 1;
        }
        else
        {
            index = (index + (next ? 1 : list.Count - 1)) % list.Count;
        }
        currentConfiguration[category] = list[index];
    }

    /// <summary>
    /// Chooses the named element of the category; an unknown one is skipped.
    /// </summary>
    public void ChangeElement(string category, string elementName)
    {
        List<CharacterElement> list = CategoryList(category);
        if (list != null)
        {
            foreach (CharacterElement element in list)
            {
                if (element.name == elementName)
                {
                    currentConfiguration[category] = element;
                    return;
                }
            }
        }
        Debug.LogWarning("CharacterGenerator: " + characterName + " has no element " + category + "|" + elementName);
    }

    public void ChangeElement(List<ChangeElementInfo> changes)
    {
        foreach (ChangeElementInfo change in changes)
        {
            ChangeElement(change.strCategoryName, change.strElementName);
        }
    }

    /// <summary>
    /// A new character object for the current configuration.
    /// </summary>
    public GameObject Generate()
    {
        GameObject root = Build();
        RaiseGenerated(root, true);
        return root;
    }

    /// <summary>
    /// Brings the existing character object to the current configuration (parts no longer chosen
    /// are removed, newly chosen ones added); a new object when there is none.
    /// </summary>
    public GameObject Generate(GameObject existing, bool bCreateMode)
    {
        GameObject root = existing != null ? existing : Build();
        UpdateParts(root);
        RaiseGenerated(root, bCreateMode);
        return root;
    }

    private GameObject Build()
    {
        GameObject root = new GameObject(characterName);
        root.AddComponent<Animator>();
        root.AddComponent<SkinnedMeshRenderer>();
        UpdateParts(root);
        return root;
    }

    private void UpdateParts(GameObject root)
    {
        HashSet<string> chosen = new HashSet<string>();
        foreach (DictionaryEntry entry in currentConfiguration)
        {
            chosen.Add(((CharacterElement)entry.Value).name);
        }
        HashSet<string> allParts = new HashSet<string>();
        foreach (List<CharacterElement> list in elements[characterName].Values)
        {
            foreach (CharacterElement element in list)
            {
                allParts.Add(element.name);
            }
        }
        HashSet<string> present = new HashSet<string>();
        List<GameObject> stale = new List<GameObject>();
        foreach (Transform child in root.transform)
        {
            if (!allParts.Contains(child.name))
            {
                continue;
            }
            if (chosen.Contains(child.name) && !present.Contains(child.name))
            {
                present.Add(child.name);
            }
            else
            {
                stale.Add(child.gameObject);
            }
        }
        foreach (GameObject go in stale)
        {
            Object.DestroyImmediate(go);
        }
        foreach (KeyValuePair<string, List<CharacterElement>> category in elements[characterName])
        {
            CharacterElement element = currentConfiguration[category.Key] as CharacterElement;
            if (element != null && !present.Contains(element.name))
            {
                GameObject part = new GameObject(element.name);
                part.transform.parent = root.transform;
                part.transform.localPosition = Vector3.zero;
                part.transform.localRotation = Quaternion.identity;
                part.transform.localScale = Vector3.one;
                part.layer = root.layer;
            }
        }
        int index = 0;
        foreach (KeyValuePair<string, List<CharacterElement>> category in elements[characterName])
        {
            CharacterElement element = currentConfiguration[category.Key] as CharacterElement;
            Transform part = element != null ? root.transform.Find(element.name) : null;
            if (part != null)
            {
                part.SetSiblingIndex(index++);
            }
        }
        UpdateMaterials(root);
    }

    /// <summary>
    /// One material per chosen element, in catalogue order; a part that stays keeps its material.
    /// </summary>
    private void UpdateMaterials(GameObject root)
    {
        SkinnedMeshRenderer smr = root.GetComponent<SkinnedMeshRenderer>();
        if (smr == null)
        {
            return;
        }
        Dictionary<string, Material> old = new Dictionary<string, Material>();
        foreach (Material m in smr.sharedMaterials)
        {
            if (m != null && !old.ContainsKey(m.name))
            {
                old[m.name] = m;
            }
        }
        List<Material> materials = new List<Material>();
        foreach (KeyValuePair<string, List<CharacterElement>> category in elements[characterName])
        {
            CharacterElement element = currentConfiguration[category.Key] as CharacterElement;
            if (element == null)
            {
                continue;
            }
            Material m;
            if (!old.TryGetValue(element.name, out m))
            {
                m = new Material(Shader.Find("Diffuse"));
                m.name = element.name;
            }
            materials.Add(m);
        }
        smr.sharedMaterials = materials.ToArray();
    }

    private List<CharacterElement> CategoryList(string category)
    {
        Dictionary<string, List<CharacterElement>> categories;
        List<CharacterElement> list;
        if (category != null && elements != null && elements.TryGetValue(characterName, out categories) && categories.TryGetValue(category, out list))
        {
            return list;
        }
        return null;
    }

    private static void RaiseGenerated(GameObject root, bool createMode)
    {
        Delegate_GenerateCharacterDone handler = EvnOnGenerateCharacterDone;
        if (handler != null)
        {
            handler(root, createMode);
        }
    }

    private static void EnsureLoaded()
    {
        if (elements != null || loadFailed)
        {
            return;
        }
        string path = Path.Combine(Application.streamingAssetsPath, CatalogueFileName);
        if (!string.IsNullOrEmpty(extAssetsPath) && File.Exists(Path.Combine(extAssetsPath, CatalogueFileName)))
        {
            path = Path.Combine(extAssetsPath, CatalogueFileName);
        }
        if (!File.Exists(path))
        {
            loadFailed = true;
            Debug.LogError("CharacterGenerator: no character catalogue at " + path);
            return;
        }
        Dictionary<string, Dictionary<string, List<CharacterElement>>> loaded = new Dictionary<string, Dictionary<string, List<CharacterElement>>>();
        List<string> characters = new List<string>();
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] parts = line.Split('|');
            if (parts.Length != 3)
            {
                Debug.LogWarning("CharacterGenerator: bad catalogue line \"" + line + "\"");
                continue;
            }
            string character = parts[0].Trim();
            string category = parts[1].Trim();
            string element = parts[2].Trim();
            if (!loaded.ContainsKey(character))
            {
                loaded[character] = new Dictionary<string, List<CharacterElement>>();
                characters.Add(character);
            }
            if (!loaded[character].ContainsKey(category))
            {
                loaded[character][category] = new List<CharacterElement>();
            }
            loaded[character][category].Add(new CharacterElement(element, category));
        }
        elements = loaded;
        availableCharacters = characters;
        CharacterExporter.RaiseLoaded(characters);
    }
}
