namespace FullInspector {
    /// <summary>
    /// Helper type which will initialize a control
    /// </summary>
    public class tkControlEditor {
        public bool Debug;
        public tkIControl Control;

        public object Context;


        public tkControlEditor(tkIControl control)
            : this(false, control) {
        }

        public tkControlEditor(bool debug, tkIControl control) {
            Debug = debug;
            Control = control;

            // Initialize the ids.
            var id = 0;
            control.InitializeId(ref id);
        }
    }
}
