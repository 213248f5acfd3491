using UnityEngine;

/// <summary>
/// An enum representing the type of element in a property binding
/// vector on the RendererDriver component.
/// </summary>
public enum RendererDriverPropertyType
{
    /// <summary>
    /// Explicit numbers keep the stored values fixed even if the members are reordered.
    /// </summary>
    Float = 0,
    Vector = 1,
    Color = 2
}
