/*
 * Reports whether a ButtonWidget touch is in progress, meaning a shared counter is above zero, by
 * setting result when it is not None and firing if_true or if_false. It checks once and finishes,
 * or repeats the check on every update when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip(".")]
    public class UIisTouching : FsmStateAction
    {
        [Tooltip("Bool variable to flip.")]
        [UIHint(UIHint.Variable)]
        public FsmBool result;

        public FsmEvent if_true;
        public FsmEvent if_false;

        public bool everyFrame;

        public override void Reset()
        {
            result = null;
            
            everyFrame = false;
            if_false = null;
            if_true = null;
        }

        public override void OnEnter()
        {

			if (ButtonWidget.countTouchInProcess > 0) {

				if ( ! result.IsNone) { result.Value = true; }

				Fsm.Event( if_true );

			} else {

				if ( ! result.IsNone) { result.Value = false; }
				
				Fsm.Event( if_false );
				
			}


            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {

			// In every-frame mode the matching event fires on each update, not only when the
			// touching state changes.
			if (ButtonWidget.countTouchInProcess > 0) {
				
				if ( ! result.IsNone) { result.Value = true; }
				
				Fsm.Event( if_true );
				
			} else {
				
				if ( ! result.IsNone) { result.Value = false; }
				
				Fsm.Event( if_false );
				
			}
        }
    }
}
