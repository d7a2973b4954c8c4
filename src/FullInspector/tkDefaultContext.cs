using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// An implementation of tkContextLabelRequest.
    /// </summary>
    public class tkDefaultContext : tkContextLabelRequest {
        /// <summary>
        /// Null until something assigns it.
        /// </summary>
        public GUIContent Label { get; set; }
    }

    /// <summary>
    /// Base control style with the default context.
    /// </summary>
    public class tk<T> : tk<T, tkDefaultContext> {
    }
}
