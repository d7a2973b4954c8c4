/*
 * Counts down delay seconds from entering the state, then copies boolValue into boolVariable and
 * finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    [Tooltip("Sets the value of a Bool Variable with delay.")]
    public class SetBoolValueWithDelay : FsmStateAction
    {

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmBool boolVariable;

        [RequiredField]
        public FsmBool boolValue;


		public FsmFloat delay;


		private float time;


        public override void Reset()
        {
            boolVariable = null;
            boolValue = null;
			delay = null;
        }

        public override void OnEnter()
        {
			
			time = delay.Value;
			
		}
		


        public override void OnUpdate()
        {
			// The check comes after the subtraction, so a zero or negative delay still waits for
			// the first update; 0.5 s at 60 fps fires at about the 30th frame.
			time -= Time.deltaTime;
			
			if ( time <= 0 ) {
				
				boolVariable.Value = boolValue.Value;

				Finish();
			}
        }
    }
}
