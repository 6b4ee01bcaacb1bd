// Stands in for Unity Standard Assets' image-effect base class `PostEffectsBase` (global namespace, as in Unity 4).
using UnityEngine;

/// <summary>
/// Support checks for an image effect. Nothing is drawn here, so image effects are supported; an
/// effect without its shader is not, and is switched off.
/// </summary>
public partial class PostEffectsBase : MonoBehaviour
{
    protected bool isSupported = true;

    protected virtual bool CheckResources()
    {
        return isSupported;
    }

    protected bool CheckSupport(bool needDepth)
    {
        isSupported = true;
        return isSupported;
    }

    /// <summary>
    /// Returns the material when it already uses the shader, a new material for the shader
    /// otherwise; with no shader the effect is unsupported and disabled.
    /// </summary>
    protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
    {
        if (s == null)
        {
            Debug.Log("Missing shader in " + ToString());
            enabled = false;
            isSupported = false;
            return null;
        }
        if (m2Create != null && m2Create.shader == s)
        {
            return m2Create;
        }
        return new Material(s);
    }

    protected void ReportAutoDisable()
    {
        Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
    }
}
