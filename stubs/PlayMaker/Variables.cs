// Stand-in for the PlayMaker FSM plug-in (HutongGames.PlayMaker): FSM variables, enums and action attributes.
// Own code written from the project's callers.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Holds only some of PlayMaker's variable types (it has no Vector2, Color or Rect, for
    /// instance), so the numeric values from Vector3 on need not match the plug-in's enum.
    /// </summary>
    public enum VariableType { Unknown = -1, Float, Int, Bool, GameObject, String, Vector3, Material, Object }

    // A value an action reads or writes. "None" means UseVariable with no variable name.
    // FSM variables are shared by giving several actions the same instance (e.g. new FsmFloat("speed")).
    [Serializable]
    public abstract class NamedVariable
    {
        public string Name { get; set; }
        public bool UseVariable { get; set; }
        public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }

        protected NamedVariable() { Name = ""; }
        protected NamedVariable(string name) { Name = name ?? ""; UseVariable = true; }

        public abstract VariableType VariableType { get; }
        public abstract object RawValue { get; set; }

        public override string ToString() { return RawValue == null ? "null" : RawValue.ToString(); }
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        public float Value { get; set; }
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Float; } }
        public override object RawValue { get { return Value; } set { Value = Convert.ToSingle(value); } }
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    [Serializable]
    public class FsmInt : NamedVariable
    {
        public int Value { get; set; }
        /// <summary>
        /// Only the parameterless constructor exists here, while PlayMaker's FsmInt can also be
        /// made from a variable name, as FsmFloat can in this stub.
        /// </summary>
        public FsmInt() { }
        public override VariableType VariableType { get { return VariableType.Int; } }
        public override object RawValue { get { return Value; } set { Value = Convert.ToInt32(value); } }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        public bool Value { get; set; }
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Bool; } }
        public override object RawValue { get { return Value; } set { Value = Convert.ToBoolean(value); } }
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        public string Value { get; set; } = "";
        /// <summary>
        /// As with FsmInt, there is no constructor taking a variable name here or in FsmVector3,
        /// though the plug-in's FsmString and FsmVector3 both have one.
        /// </summary>
        public FsmString() { }
        public override VariableType VariableType { get { return VariableType.String; } }
        public override object RawValue { get { return Value; } set { Value = value as string; } }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        public Vector3 Value { get; set; }
        public FsmVector3() { }
        public override VariableType VariableType { get { return VariableType.Vector3; } }
        public override object RawValue { get { return Value; } set { Value = value == null ? default(Vector3) : (Vector3)value; } }
        public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
    }

    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        public GameObject Value { get; set; }
        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.GameObject; } }
        public override object RawValue { get { return Value; } set { Value = value as GameObject; } }
        public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
    }

    [Serializable]
    public class FsmMaterial : NamedVariable
    {
        public Material Value { get; set; }
        public FsmMaterial() { }
        public FsmMaterial(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Material; } }
        public override object RawValue { get { return Value; } set { Value = value as Material; } }
    }

    [Serializable]
    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value { get; set; }
        public FsmObject() { }
        public FsmObject(string name) : base(name) { }
        public override VariableType VariableType { get { return VariableType.Object; } }
        public override object RawValue { get { return Value; } set { Value = value as UnityEngine.Object; } }
    }

    // A reference to a variable of any type (or a literal value of a given type).
    [Serializable]
    public class FsmVar
    {
        public VariableType Type = VariableType.Unknown;
        public NamedVariable NamedVar;   // the bound variable, if any
        private object value;

        public FsmVar() { }
        public FsmVar(NamedVariable variable) { NamedVar = variable; if (variable != null) { Type = variable.VariableType; value = variable.RawValue; } }
        public FsmVar(VariableType type, object value) { Type = type; this.value = value; }

        public bool IsNone { get { return NamedVar == null ? Type == VariableType.Unknown : NamedVar.IsNone; } }

        // Refreshes the held value from the bound variable.
        public void UpdateValue() { if (NamedVar != null) value = NamedVar.RawValue; }
        public object GetValue() { UpdateValue(); return value; }

        public override string ToString() { return value == null ? "null" : value.ToString(); }
    }

    public enum UIHint { Variable = 10 }

    public enum ActionCategory
    {
        Logic = 9
    }

    /// <summary>
    /// Only Left is defined here; PlayMaker's MouseButton also names the other buttons.
    /// </summary>
    public enum MouseButton { Left = 0 }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public string Text { get; private set; }
        public TooltipAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public string Category { get; private set; }
        public ActionCategoryAttribute(string category) { Category = category; }
        public ActionCategoryAttribute(ActionCategory category) { Category = category.ToString(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHint Hint { get; private set; }
        public UIHintAttribute(UIHint hint) { Hint = hint; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionSectionAttribute : Attribute
    {
        public string Section { get; private set; }
        public ActionSectionAttribute(string section) { Section = section; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public float MinValue { get; private set; }
        public float MaxValue { get; private set; }
        public HasFloatSliderAttribute(float minValue, float maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }
}
