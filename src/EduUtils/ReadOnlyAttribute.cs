using UnityEngine;

/// <summary>
/// Marks a serialized field that the inspector shows greyed out. No effect at run time.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
