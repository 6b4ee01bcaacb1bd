/*
 * Sets a button's UIButton default color every frame from the editor mode: NormalColor while
 * editing element properties, RelationshipColor while editing relationships.
 */
using UnityEngine;

public class UIButtonBorderColor : MonoBehaviour {
    public GameObject GOButtonHost;
    public Color SelectedColor = Color.green;
    private Color NormalColor = Color.black;
    private Color RelationshipColor = Color.black;
    
	void Awake()
    {
        DataHolder.EvnOnClearAllButtonBorderColor += HandleOnClearAllButtonBorderColor;
    }

    void OnDestroy()
    {
        DataHolder.EvnOnClearAllButtonBorderColor -= HandleOnClearAllButtonBorderColor;
    }
	
	// Update is called once per frame
	void Update () 
    {
        UpdateColor();
	}

    void HandleOnClearAllButtonBorderColor()
    {
        NormalColor = Color.white;
        UpdateColor();
    }

    /// <summary>
    /// First raises the shared reset, which sets NormalColor to white on every subscribed instance
    /// and reapplies it; then gives this button SelectedColor.
    /// </summary>
    public void OnButtonClicked()
    {
        DataHolder.OnClearButtonBorderColor();
        SetBorderColor(SelectedColor);
    }

    /// <summary>
    /// Only stores the color; it appears once UpdateColor runs in relationship mode, at the latest
    /// on the next Update.
    /// </summary>
    public void SetRelationshipColor(Color color)
    {
        RelationshipColor = color;
    }

    void SetBorderColor(Color c)
    {
        if (GOButtonHost != null)
        {
            UIButton button = GOButtonHost.GetComponent<UIButton>();
            if (button != null)
            {
                button.defaultColor = c;
            }
        }
    }

    public void UpdateColor()
    {
        switch (DataHolder.Singleton().CurrentEditorState)
        {
            case DataHolder.EditorState.ES_EditElementProperty: SetBorderColor(NormalColor); break;
            case DataHolder.EditorState.ES_EditRelationshipProperty: SetBorderColor(RelationshipColor); break;
            default: break;
        }
    }
}
