/*
 * Exchanges the GameObjects held by two variables once on entry; it never calls Finish and never
 * reads EveryFrame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("Substruct a XYZ values from Vector3 Variable.")]
    public class SwapValue : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmGameObject Var1;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmGameObject Var2;

        public FsmBool EveryFrame;
    
        public override void Reset()
        {
            Var1 = null;
            Var2 = null;
        }
        
        public override void OnEnter()
        {
            // The first value is held in a local so that it survives being overwritten by the
            // second.
            GameObject _V1 = Var1.Value;
            
			Var1.Value = Var2.Value;
			Var2.Value = _V1;

        }
    }
}
