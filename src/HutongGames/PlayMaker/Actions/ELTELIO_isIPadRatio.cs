/*
 * Stores whether the main camera's width-to-height aspect looks like an iPad's, fires the matching
 * event, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("Return true if screen ration like in iPad")]
    public class ELTELIO_isIPadRatio : FsmStateAction
    {

		[ActionSection("Store result")]

		public FsmBool isIpad;

		[ActionSection("Ections on result")]

		public FsmEvent ifIpad;
		public FsmEvent ifNotIpad;

        public override void OnEnter()
        {
			// An aspect above 0.7 counts as iPad-like: 1536/2048 = 0.75 passes, and 750/1334 ≈
			// 0.56 does not.
			if ( Camera.main.aspect > 0.7f ) {  // iPad

				isIpad.Value = true;

				Fsm.Event( ifIpad );

			} else {    // normal

				isIpad.Value = false;

				Fsm.Event( ifNotIpad );

			}

            Finish();
        }
    }
}
