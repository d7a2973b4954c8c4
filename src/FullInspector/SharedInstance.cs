namespace FullInspector {
    /// <summary>
    /// Base type for fi serialization, but with FullSerializer as the serializer.
    /// </summary>
    public abstract class SharedInstance<T> : SharedInstance<T, FullSerializerSerializer> {
    }
}
