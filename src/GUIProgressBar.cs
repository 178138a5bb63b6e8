using UnityEngine;

/// <summary>
/// Abstrakcyjny komponent do rozszerzania przez dziedziczenie, model odmierzania postępu czynności.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUIProgressBar")]
public abstract class GUIProgressBar : MonoBehaviour 
{
    /// <summary>
    /// Poziom postępu.
    /// </summary>
    public abstract float Ratio
    {
        // Implementations are expected to clamp to 0..1 themselves.
        get;
        set;
    }
}
