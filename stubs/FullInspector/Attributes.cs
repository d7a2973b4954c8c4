// Stand-in for the FullInspector inspector plug-in: the inspector attributes the project's
// scripts put on fields and properties. They carry their arguments and have no effect at run time.
// Own code written from the project's callers.
using System;

namespace FullInspector
{
    /// <summary>Kind of box an inspector comment is drawn in.</summary>
    public enum CommentType
    {
        None,
        Info,
        Warning
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorHidePrimaryAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class NotSerializedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorIndentAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorDividerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorMarginAttribute : Attribute
    {
        public int Margin;
        public InspectorMarginAttribute(int margin) { Margin = margin; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorTooltipAttribute : Attribute
    {
        public string Tooltip;
        public InspectorTooltipAttribute(string tooltip) { Tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorOrderAttribute : Attribute
    {
        public double Order;
        public InspectorOrderAttribute(double order) { Order = order; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorShowIfAttribute : Attribute
    {
        /// <summary>Name of the bool member that decides whether the member is shown.</summary>
        public string ConditionalMemberName;
        public InspectorShowIfAttribute(string conditionalMemberName) { ConditionalMemberName = conditionalMemberName; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
    public sealed class InspectorCategoryAttribute : Attribute
    {
        public string Category;
        public InspectorCategoryAttribute(string category) { Category = category; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorHeaderAttribute : Attribute
    {
        public string Header;
        public InspectorHeaderAttribute(string header) { Header = header; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Class)]
    public sealed class InspectorCommentAttribute : Attribute
    {
        public CommentType Type;
        public string Comment;
        public InspectorCommentAttribute(string comment) : this(CommentType.None, comment) { }
        public InspectorCommentAttribute(CommentType type, string comment) { Type = type; Comment = comment; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorKeyWidthAttribute : Attribute
    {
        /// <summary>Share of the row width given to a dictionary key (0..1).</summary>
        public float WidthPercentage;
        public InspectorKeyWidthAttribute(float widthPercentage) { WidthPercentage = widthPercentage; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InspectorNameAttribute : Attribute
    {
        public string DisplayName;
        public InspectorNameAttribute(string displayName) { DisplayName = displayName; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorRangeAttribute : Attribute
    {
        public float Min;
        public float Max;
        public InspectorRangeAttribute(float min, float max) { Min = min; Max = max; }
    }
}
