// Stand-in for the FullInspector inspector plug-in: base classes, serializer markers and the
// graph-metadata storage types the project's scripts derive from. The stand-in has no custom
// serialization; the bases are plain Unity objects. Own code written from the project's callers.
using System;
using UnityEngine;

namespace FullInspector
{
    /// <summary>Base of the plain (non-Unity) objects the inspector draws.</summary>
    [Serializable]
    public class BaseObject
    {
    }

    /// <summary>A serializer the inspector can use for an object.</summary>
    public abstract class BaseSerializer
    {
    }

    /// <summary>Marker for the FullSerializer-based serializer.</summary>
    public class FullSerializerSerializer : BaseSerializer
    {
    }

    public class BaseScriptableObject<TSerializer> : ScriptableObject where TSerializer : BaseSerializer
    {
    }

    public class BaseBehavior<TSerializer> : MonoBehaviour where TSerializer : BaseSerializer
    {
    }

    /// <summary>A ScriptableObject asset shared between objects.</summary>
    public class SharedInstance<T, TSerializer> : ScriptableObject where TSerializer : BaseSerializer
    {
    }

    /// <summary>Per-object metadata the editors keep while drawing an object graph.</summary>
    public class fiGraphMetadata
    {
    }

    /// <summary>Metadata item that can be kept in persistent storage.</summary>
    public interface IGraphMetadataItemPersistent
    {
        /// <summary>True when the item holds state worth storing.</summary>
        bool ShouldSerialize();
    }
}

namespace FullInspector.Serializers.FullSerializer
{
    /// <summary>Describes the FullSerializer serializer to the inspector.</summary>
    public class FullSerializerMetadata
    {
    }
}

namespace FullInspector.Internal
{
    /// <summary>Tells the inspector which serializers are loaded.</summary>
    public interface fiILoadedSerializers
    {
        Type DefaultSerializerProvider { get; }
        Type[] AllLoadedSerializerProviders { get; }
    }

    /// <summary>A scene component that stores graph metadata of type T.</summary>
    public class fiBaseStorageComponent<T> : MonoBehaviour
    {
    }

    /// <summary>Turns persistent graph metadata of type T into Unity-serializable data.</summary>
    [Serializable]
    public class fiGraphMetadataSerializer<T>
    {
    }

    /// <summary>Provides metadata of type T kept in editor storage of type TStorage.</summary>
    public class fiPersistentEditorStorageMetadataProvider<T, TStorage>
    {
    }
}
