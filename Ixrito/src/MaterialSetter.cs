using UnityEngine;

/// <summary>
/// To use this class, instantiate on object in a scene and use the context menu in the top right corner
/// of the editor to populate the array of original renderers. To change the material to the Hidden Material
/// call SetMaterial(true), to reset the original material to all renderers, call SetMaterial(false).
/// </summary>
public class MaterialSetter : MonoBehaviour {
    [SerializeField]
    private Material[] _originalMaterials;
    [SerializeField]
    private Renderer[] _renderers;
    [SerializeField]
    private Material _hiddenMaterial;

    /// <summary>
    /// Run from the editor; it takes each renderer's current shared material as its original.
    /// </summary>
    [ContextMenu("Get Renderers")]
    private void GetRenderers()
    {
        _renderers = GetComponentsInChildren<Renderer>();
        _originalMaterials = new Material[ _renderers.Length];
        for (int Index = 0; Index < _originalMaterials.Length; ++Index)
        {
            _originalMaterials[Index] = _renderers[Index].sharedMaterial;
        }
    }

    public void SetMaterial(bool hidden)
    {
        // Assumes _renderers still lines up with _originalMaterials index by index; run Get
        // Renderers again after the children change.
        for (int Index = 0; Index < _originalMaterials.Length; ++Index)
        {
            _renderers[Index].sharedMaterial = hidden ? _hiddenMaterial : _originalMaterials[Index];
        }
    }
	
}
