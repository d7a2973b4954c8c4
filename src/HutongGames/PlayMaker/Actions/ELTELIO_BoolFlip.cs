/*
 * PlayMaker action that inverts a bool variable, either once on entering the state before
 * finishing, or on every update when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Flips the value of a Bool Variable.")]
    public class ELTELIO_BoolFlip : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Bool variable to flip.")]
        public FsmBool boolVariable;

        public bool everyFrame;

        public override void Reset()
        {
            boolVariable = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            boolVariable.Value = !boolVariable.Value;

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                boolVariable.Value = !boolVariable.Value;
            }
        }
    }
}
