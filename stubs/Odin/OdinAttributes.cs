// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector): editor-only markers with no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All)]
    public class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class InfoBoxAttribute : Attribute
    {
        public string Message;

        public InfoBoxAttribute(string message)
        {
            Message = message;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PropertyRangeAttribute : Attribute
    {
        public double Min;
        public double Max;

        public PropertyRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OnValueChangedAttribute : Attribute
    {
        public string Action;
        public bool IncludeChildren;
        public bool IsTargetPropertyValueComparison;

        public OnValueChangedAttribute(string action, bool includeChildren = false, bool isTargetPropertyValueComparison = false)
        {
            Action = action;
            IncludeChildren = includeChildren;
            IsTargetPropertyValueComparison = isTargetPropertyValueComparison;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public string Condition;
        public object Value;
        public bool Animate;

        public ShowIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }

        public ShowIfAttribute(string condition, object optionalValue, bool animate = true)
        {
            Condition = condition;
            Value = optionalValue;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideIfAttribute : Attribute
    {
        public string Condition;
        public object Value;
        public bool Animate;

        public HideIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }

        public HideIfAttribute(string condition, object optionalValue, bool animate = true)
        {
            Condition = condition;
            Value = optionalValue;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class AssetsOnlyAttribute : Attribute
    {
    }

    // Used both as [Title("...")] and [TitleAttribute("...")].
    [AttributeUsage(AttributeTargets.All)]
    public class TitleAttribute : Attribute
    {
        public string Title;

        public TitleAttribute(string title)
        {
            Title = title;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PreviewFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonSizes Size;

        public ButtonAttribute(ButtonSizes size)
        {
            Size = size;
        }
    }

    // Only the size the game names.
    public enum ButtonSizes
    {
        Medium
    }
}
