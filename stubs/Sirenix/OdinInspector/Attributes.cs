// Stand-in for Odin Inspector's attributes: inspector-only markers that just hold their arguments.
using System;

namespace Sirenix.OdinInspector
{
    public enum InlineEditorModes
    {
        GUIOnly,
        GUIAndHeader,
        GUIAndPreview,
        SmallPreview,
        LargePreview,
        FullEditor
    }

    public enum InlineEditorObjectFieldModes
    {
        Boxed,
        Foldout,
        Hidden,
        CompletelyHidden
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class ButtonAttribute : Attribute
    {
        public string Name;

        public ButtonAttribute()
        {
        }

        public ButtonAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        public string Condition;
        public bool Animate;

        public ShowIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class HideIfAttribute : Attribute
    {
        public string Condition;
        public bool Animate;

        public HideIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class ValueDropdownAttribute : Attribute
    {
        public string ValuesGetter;
        public bool IsUniqueList;

        public ValueDropdownAttribute(string valuesGetter)
        {
            ValuesGetter = valuesGetter;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class BoxGroupAttribute : Attribute
    {
        public string GroupId;

        public BoxGroupAttribute(string group)
        {
            GroupId = group;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class VerticalGroupAttribute : Attribute
    {
        public string GroupId;

        public VerticalGroupAttribute(string groupId)
        {
            GroupId = groupId;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class TitleAttribute : Attribute
    {
        public string Title;

        public TitleAttribute(string title)
        {
            Title = title;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class LabelWidthAttribute : Attribute
    {
        public float Width;

        public LabelWidthAttribute(float width)
        {
            Width = width;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class LabelTextAttribute : Attribute
    {
        public string Text;

        public LabelTextAttribute(string text)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class TableColumnWidthAttribute : Attribute
    {
        public int Width;
        public bool Resizable;

        public TableColumnWidthAttribute(int width, bool resizable = true)
        {
            Width = width;
            Resizable = resizable;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class TableListAttribute : Attribute
    {
        public bool ShowPaging;
        public bool AlwaysExpanded;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class TableMatrixAttribute : Attribute
    {
        public string HorizontalTitle;
        public bool SquareCells;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class InlineEditorAttribute : Attribute
    {
        public InlineEditorModes InlineEditorMode;
        public InlineEditorObjectFieldModes ObjectFieldMode;

        public InlineEditorAttribute(InlineEditorModes inlineEditorMode, InlineEditorObjectFieldModes objectFieldMode)
        {
            InlineEditorMode = inlineEditorMode;
            ObjectFieldMode = objectFieldMode;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class MultiLinePropertyAttribute : Attribute
    {
        public int Lines;

        public MultiLinePropertyAttribute(int lines)
        {
            Lines = lines;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class MinMaxSliderAttribute : Attribute
    {
        public float MinValue;
        public float MaxValue;

        public MinMaxSliderAttribute(float minValue, float maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class OnValueChangedAttribute : Attribute
    {
        public string Action;

        public OnValueChangedAttribute(string action)
        {
            Action = action;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class EnumToggleButtonsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class HideLabelAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class HideReferenceObjectPickerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class ShowInInspectorAttribute : Attribute
    {
    }
}
