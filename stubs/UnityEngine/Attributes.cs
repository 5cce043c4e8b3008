// Stand-in for Unity's inspector attributes and small enums (KeyCode, ForceMode2D, RigidbodyType2D).
using System;

namespace UnityEngine
{
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped; Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    /// <summary>
    /// Only nine keys, numbered from zero, unlike Unity's KeyCode, where A is 97.
    /// </summary>
    public enum KeyCode
    {
        A,
        D,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        LeftControl
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public struct LayerMask
    {
    }
}
