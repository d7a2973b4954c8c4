/*
 * Drives a 2D shadow caster on the owner object against a chosen shadow plane, growing the
 * caster's distance to the plane as the owner's world x scale grows. OnEnter looks up the caster
 * and plane once, caches the inspector values and starts with distance zero. OnUpdate then
 * recomputes the distance each frame while the owner's z is at or below the plane's z, and drops
 * it to zero once the owner's z passes the plane. The action can finish itself at a maximum scale
 * or a near-zero distance, and OnExit can disable the caster.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using HutongGames;		//Necesario para tratar con variables PlayMaker
using HutongGames.PlayMaker;		//Necesario para crear acciones PlayMaker

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory( "ELTELIO_Puzzles" )]
	[Tooltip (" Shadow ON/OFF and shadow_sazi/scale" )]
	public class ELTELIO_Puzzle_Shadow : FsmStateAction
	{
		[ActionSection("Obj")]
		[Tooltip (" " )]
		[RequiredField]
		public FsmOwnerDefault Owner;

		public FsmGameObject ShadowPlane;

		[ActionSection("Work options")]
		public FsmBool HideShadowOnExit;

		[ActionSection("Shadow scale options")]
		[HasFloatSlider(0.01f,1000f)]
		public FsmFloat SizeRiseCoef;
		public FsmFloat Min;
		public FsmVector3 MinScale;

		[ActionSection("Simple life")]


		public FsmBool FinishAtScale;
		public FsmVector3 MaxScale;

		public FsmBool FinishAtShadow0;

		public FsmBool UseParentScale;
	    

		private GameObject _thisObj;
		private Shadow2DCaster SCaster;
		private Shadow2DPlane SPlane;

		private float _min;
		private float _max;

		float _splaneZ ;
		float _minShadowSize;

		private bool show = false;

		bool _finishAtScale;
		bool _finishAt0;
		bool _hideShadowOnExit;

		Transform _transform;

		Vector3 _maxScale;
		
	    public override void Reset()
		{
			_thisObj = null;
			show = false;
			SCaster = null;
			SPlane = null;
			show = false;
			_transform = null;
		}
	    
        /// <summary>
        /// A missing owner, caster or plane object logs and finishes the action before any cached
        /// field is set.
        /// </summary>
        public override void OnEnter()
        {
            _thisObj = Fsm.GetOwnerDefaultTarget(Owner);
			if (_thisObj == null)
			{
				Debug.Log("(ELTELIO_Puzzle_ShadowOn) Error! No obj !");
				Finish();
				return;
			}

			SCaster = _thisObj.GetComponent<Shadow2DCaster>();

			if (SCaster == null)
			{
				Debug.Log("Caster = 0");
				Finish();
				return;
			}

			if (ShadowPlane.Value == null)
			{
				Debug.Log("ShadowPlane = 0");
				Finish();
				return;
			}

			SPlane = ShadowPlane.Value.GetComponent<Shadow2DPlane>();

			if (SPlane == null)
				Debug.Log("ShadowPlane = 0");

			_transform = _thisObj.transform;

			_splaneZ = ShadowPlane.Value.transform.position.z;

			_min =  MinScale.Value.x ;
			_minShadowSize = Min.Value ;
			_hideShadowOnExit = HideShadowOnExit.Value;

			_finishAtScale = FinishAtScale.Value;
				// _maxScale is only refreshed when FinishAtScale is on, since only that path reads
				// it.
				if(FinishAtScale.Value) _maxScale = MaxScale.Value;

			_finishAt0 = FinishAtShadow0.Value;
     
			SCaster.DistanceToPlane = 0;
	        SCaster.enabled = true ;
            SCaster.SetShadowPlane( SPlane );
			show = true;
        }

		public override void OnUpdate()
		{
			// The plane z is read once in OnEnter, so moving the plane later has no effect on this
			// test.
			if( _splaneZ >= _transform.position.z ) 
			{
	            if(!show ) 
				{
					SCaster.enabled = true ;
					show = true;
				}
				
				// Distance grows linearly from Min at the MinScale x; with lossy x 1.5, MinScale x
				// 1, SizeRiseCoef 2 and Min 0.1 it is (1.5-1)*2+0.1 = 1.1.
				SCaster.DistanceToPlane = (  _transform.lossyScale.x -  _min)* SizeRiseCoef.Value + _minShadowSize;

				if(_finishAtScale) 
				{
					if( _transform.lossyScale.x >= _maxScale.x) Finish();
				}
				if(_finishAt0) if ( SCaster.DistanceToPlane <= 0.01 ) Finish();
			} else if(show) 
			{
				SCaster.DistanceToPlane = 0f;
				show = false;
				if (_finishAt0) Finish();
			}
		}

		public override void OnExit()
		{
			if(_hideShadowOnExit) SCaster.enabled = false ;
		}

    }
}
