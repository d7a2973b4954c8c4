// Stand-in for the FullInspector inspector plug-in: the "tk" control toolkit the project's
// control helpers build on. Own code written from the project's callers.
using System;
using UnityEngine;

namespace FullInspector
{
    /// <summary>A control that can be numbered.</summary>
    public interface tkIControl
    {
        /// <summary>Takes the next free id (and hands further ids to its children).</summary>
        void InitializeId(ref int nextId);
    }

    /// <summary>A context that can carry the label to draw.</summary>
    public interface tkContextLabelRequest
    {
        GUIContent Label { get; set; }
    }

#pragma warning disable CS8981 // lower-case type name, as the plug-in spells it
    /// <summary>Container for the controls that edit a T within a TContext.</summary>
    public class tk<T, TContext>
    {
    }
#pragma warning restore CS8981

    /// <summary>Base of the controls that edit a T within a TContext.</summary>
    public abstract class tkControl<T, TContext> : tkIControl
    {
        /// <summary>The id given by InitializeId; -1 until then.</summary>
        public int Id { get; private set; } = -1;

        public void InitializeId(ref int nextId)
        {
            Id = nextId++;
            InitializeChildIds(ref nextId);
        }

        /// <summary>Hook for controls with children: hand them ids after this control's.</summary>
        protected virtual void InitializeChildIds(ref int nextId)
        {
        }

        public virtual bool ShouldShow(T obj, TContext context, fiGraphMetadata metadata)
        {
            return true;
        }

        public T Edit(Rect rect, T obj, TContext context, fiGraphMetadata metadata)
        {
            return DoEdit(rect, obj, context, metadata);
        }

        public float GetHeight(T obj, TContext context, fiGraphMetadata metadata)
        {
            return DoGetHeight(obj, context, metadata);
        }

        protected abstract T DoEdit(Rect rect, T obj, TContext context, fiGraphMetadata metadata);

        protected abstract float DoGetHeight(T obj, TContext context, fiGraphMetadata metadata);
    }
}
