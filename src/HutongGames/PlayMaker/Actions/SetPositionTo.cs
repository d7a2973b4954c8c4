/*
 * Sets an object's world position from layered sources: it starts from the object's own position,
 * which a target object's position replaces, then a vector variable replaces that, and last any
 * set x, y or z overrides its single axis. It runs once and finishes, or runs on every update when
 * everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("Sets the Position of a Game Object . To leave any axis unchanged, set variable to 'None'.")]
    public class SetPositionTo : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject to position.")]
        public FsmOwnerDefault gameObject;

		[Tooltip( "To position of target gameobject" )]
		[UIHint(UIHint.Variable)]
		public FsmOwnerDefault target;

		[Tooltip( "To position is Vector3" )]
		[UIHint(UIHint.Variable)]
		public FsmVector3 vector;

        public FsmFloat x;
        public FsmFloat y;
        public FsmFloat z;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            gameObject = null;
			target = null;
			vector = null;

            x = new FsmFloat { UseVariable = true };
            y = new FsmFloat { UseVariable = true };
            z = new FsmFloat { UseVariable = true };
            everyFrame = false;
        }

        public override void OnEnter()
        {
            // With everyFrame set, the first placement happens on the first update rather than on
            // entry.
            if (!everyFrame)
            {
                DoSetPosition();
                
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetPosition();
        }

        private void DoSetPosition()
        {
            var go 		= Fsm.GetOwnerDefaultTarget( gameObject );
			var go_targ	= Fsm.GetOwnerDefaultTarget( target );

            if (go == null)
            { 
                return;
            }


			var v = go.transform.position;   // this pos

			if ( go_targ != null ) {    // if have target, take target pos

				v = go_targ.transform.position;
				
			}


            // A set vector fully replaces the target position, so the target matters only when
            // vector is None.
            if (!vector.IsNone)
            {
                v = vector.Value;  // load Vector 3
            }

            // Reset makes the axes None, so unset axes pass through; a target at (1,2,3) with z =
            // 0 ends at (1,2,0).
            if (!x.IsNone)
            {
                v.x = x.Value;
            }

            if (!y.IsNone)
            {
                v.y = y.Value;
            }

            if (!z.IsNone)
            {
                v.z = z.Value;

            }


			

            go.transform.position = v;
        }
    }
}
