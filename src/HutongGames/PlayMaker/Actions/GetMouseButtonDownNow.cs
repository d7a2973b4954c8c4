using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip(" !!! work in OnEnter !!! ")]
    public class GetMouseButtonDownNow : FsmStateAction
    {
        [RequiredField]
		public MouseButton button;
		public FsmEvent isDown;
		public FsmEvent isUp;

		[UIHint(UIHint.Variable)]
		public FsmBool storeResult;   // down = true

        public override void Reset()
        {

			button = MouseButton.Left;

			isDown = null;
			isUp = null;

			storeResult = null;

        }

        /// <summary>
        /// Reads the button once on entry: isDown when pressed this frame, else isUp.
        /// </summary>
        public override void OnEnter()
        {
			bool down = InputMT.GetMouseButtonDown( (int)button );

			storeResult.Value = down;

			if ( down ) {

				Fsm.Event( isDown );

				Finish();

			} else {

				Fsm.Event( isUp );

				Finish();

			}
        }
    }
}
