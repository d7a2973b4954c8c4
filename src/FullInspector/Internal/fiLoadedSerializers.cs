using FullInspector.Serializers.FullSerializer;

namespace FullInspector.Internal {
    /// <summary>
    /// This serializer uses full serailizer as the default serializer.
    /// </summary>
    public class fiLoadedSerializers : fiILoadedSerializers {
        /// <summary>
        /// This serializer uses full serailizer as the default serializer.
        /// </summary>
        public System.Type DefaultSerializerProvider {
            get {
                return typeof(FullSerializerMetadata);
            }
        }

        /// <summary>
        /// A new array on every read, holding only the type DefaultSerializerProvider returns.
        /// </summary>
        public System.Type[] AllLoadedSerializerProviders {
            get {
                return new System.Type[] { typeof(FullSerializerMetadata) };
            }
        }
    }
}
