namespace FullInspector {
    /// <summary>
    /// Style that can receive shared object state.
    /// </summary>
    public abstract class tkStyle<T, TContext> {
        /// <summary>
        /// Called right before an object is edited or has its height sized. The style
        /// should initialize itself with the edit state because it won't be updated again
        /// until `Deactivate` is called.
        /// </summary>
        public abstract void Activate(T obj, TContext context);

        /// <summary>
        /// Called after an object has been edited or has its height sized. The style should
        /// clean up.
        /// </summary>
        public abstract void Deactivate(T obj, TContext context);
    }
}
