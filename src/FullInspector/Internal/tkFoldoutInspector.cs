using System;
using UnityEngine;

namespace FullInspector.Internal {
    /// <summary>
    /// Metadata that marks a foldout as expanded or not.
    /// </summary>
    [Serializable]
    public class tkFoldoutMetadata : IGraphMetadataItemPersistent {
        public bool IsExpanded;

        /// <summary>
        /// Tells persistent metadata storage whether to keep this item; it is kept only while
        /// IsExpanded is false.
        /// </summary>
        bool IGraphMetadataItemPersistent.ShouldSerialize() {
            return !IsExpanded;
        }
    }

    /// <summary>
    /// We have to use a storage component for the graph metadata.
    /// </summary>
    [AddComponentMenu("")]
    public class tkFoldoutMetadataStorageComponent : fiBaseStorageComponent<tkFoldoutGraphMetadataSerializer> {
    }

    /// <summary>
    /// Knows how to serialize our tkFoldoutMetadata struct into Unity primitives. This is required because
    /// we want to make the serialized state persistent. If you don't want this, you can use
    /// tkFoldoutMetadata directly (but it will be reset every time Unity reserializes objects).
    /// </summary>
    [Serializable]
    public class tkFoldoutGraphMetadataSerializer : fiGraphMetadataSerializer<tkFoldoutMetadata> {
    }

    /// <summary>
    /// The metadata provider that provides tkFoldoutMetadata for tkFoldoutBody.
    /// </summary>
    public class tkFoldoutMetadataProvider : fiPersistentEditorStorageMetadataProvider<tkFoldoutMetadata, tkFoldoutGraphMetadataSerializer> {
    }
}
