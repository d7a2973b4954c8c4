/*
 * Starts a timed move of an object from a start point to an end point by attaching an
 * ELTELIO_MoveToScript, which receives the points, duration, delay, the ignore_Z flag and this
 * action through init. The start and the end each come from a GameObject's position, else from a
 * fixed vector, else from the object's current position. The duration is the given time or, when
 * only speed is set, the largest per-axis distance divided by speed. StartEvent fires on entry,
 * and the public FinishMove fires FinisEvent and finishes the action.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
    [Tooltip("Sends an event when a drag is detected.")]
    public class ELTELIO_MoveTo : FsmStateAction
    {

		private GameObject	_go;

		private float	time_now;
		private float 	time_to;

        private Vector3 now = Vector3.zero;
        private Vector3 from = Vector3.zero;
        private Vector3 to = Vector3.zero;

		private float progress;
		private float delay;

		private ELTELIO_MoveToScript component;

		/// <summary>
		/// Set to true on every entry and cleared only by FinishMove; while it is still true at
		/// exit, OnExit calls DonSendEvent on the component.
		/// </summary>
		private bool sendStop = true;

		[ActionSection("GameObject __________________________________")]

		public FsmOwnerDefault _GameObject;

		[ActionSection("From ________________________________________")]

        public FsmGameObject Move_From_GameObject;
        public FsmVector3 Move_From_Position;

		[ActionSection("To __________________________________________")]

        public FsmGameObject Move_To_GameObject;
        public FsmVector3 Move_To_Position;

		[ActionSection("Param _______________________________________")]

		public FsmFloat time;
        public FsmFloat speed;
		public bool ignore_Z;
		public FsmFloat delay_;
		public bool stopOnExit;

		[ActionSection("Events ______________________________________")]

		public FsmEvent StartEvent;
		public FsmEvent FinisEvent;


        public override void Reset()
        {
            Move_From_GameObject        = null;
            Move_From_Position      = null;

            Move_To_GameObject      = null;
            Move_To_Position        = null;

            time                    = null;
            speed                   = null;
			ignore_Z				= false;

			StartEvent 				= null;
			FinisEvent 				= null;

			delay_ 					= null;
        }

		public override void OnEnter()
		{

			if ( null != _GameObject ) {
				_go = Fsm.GetOwnerDefaultTarget( _GameObject );
			} else {
				// Owner is the FSM's own GameObject, used when the owner-default field is null.
				_go = Owner.gameObject;
			}

			

			if ( !Move_From_GameObject.IsNone && Move_From_GameObject.Value != null ) {

				from = Move_From_GameObject.Value.transform.position;

			} else if ( !Move_From_Position.IsNone ) {

				from = Move_From_Position.Value;

			} else {

				// this
				from = _go.transform.position;
				
			}
			

			
			if ( !Move_To_GameObject.IsNone && Move_To_GameObject.Value != null ) {
				
				to = Move_To_GameObject.Value.transform.position;
				
			} else if ( !Move_To_Position.IsNone ){
				
				to = Move_To_Position.Value;
				
			} else {

				// this
				to = _go.transform.position;

			}
			
			

			if ( !time.IsNone ) {

				// Time takes priority over speed when both are set, and a negative time clamps to
				// 0.
				time_to = Mathf.Clamp( time.Value, 0, 99999 );

			} else if ( !speed.IsNone ) {
				
				
				float _s = speed.Value;

				// Speed applies along the longest single axis, not the straight-line distance:
				// moving from (0,0) to (3,4) at speed 2 takes max(3,4)/2 = 2 seconds.
				if ( ignore_Z ) {
					
					float _temp = Mathf.Max( 
					                        Mathf.Abs( to.x - from.x ), Mathf.Abs( to.y - from.y )
					                        );
					
					time_to = _temp / Mathf.Clamp( _s, 0, 99999 );

				} else {
					
					float[] _temp = new float[] { 
						Mathf.Abs( to.x - from.x ), 
						Mathf.Abs( to.y - from.y ),
						Mathf.Abs( to.z - from.z )
					};
					
					float _max = Mathf.Max( _temp );
					
					time_to = _max / Mathf.Clamp( _s, 0, 99999 );

				}
				
			}



			if ( !delay_.IsNone ) {

				delay = delay_.Value;

			}

			
			
			time_now = 0.0f;
			sendStop = true;
			now = _go.transform.position;
			
			// Each entry adds another ELTELIO_MoveToScript; this action removes it only when
			// stopOnExit is set.
			component = _go.AddComponent<ELTELIO_MoveToScript>();
			component.init( from, to, time_to, delay, ignore_Z, this );   

			Fsm.Event( StartEvent );

		}

		public override void OnExit()
		{
			if ( sendStop ) {
				component.DonSendEvent(); }    // exeption
			
			if ( stopOnExit ) {
				UnityEngine.Object.DestroyObject( component );
			}
		}		




        /// <summary>
        /// Clearing sendStop before FinisEvent is raised means that any state exit following this
        /// event skips DonSendEvent.
        /// </summary>
        public void FinishMove()
        {
			sendStop = false;

            Fsm.Event( FinisEvent );
            Finish();
        }
    }
}
