/*
 * Computes a horizontal world-space step length from the main camera and writes it to Step once on
 * entering the state, then finishes straight away.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using HutongGames;		//Necesario para tratar con variables PlayMaker
using HutongGames.PlayMaker;		//Necesario para crear acciones PlayMaker


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory( "ELTELIO_Puzzles" )]
	[Tooltip (".")]
	public class ELTELIO_ABC_StepSize : FsmStateAction
	{
		[ActionSection("Border")]
		[Tooltip ("this GameObj" )]
		[HasFloatSlider( 0f,1f)]
		public FsmFloat BorderForIPad;
		[HasFloatSlider( 0f,1f)]
		public FsmFloat BorderForIPhone;
		[ActionSection("Scale")]
		public FsmFloat Step;


		private float _border_size;
		private float _step_size;




		public override void OnEnter()
		{
			// Aspect 0.7 or wider takes the iPad border fraction, narrower the iPhone one; the
			// border sits that fraction of screen width right of the screen centre, in world x.
			if (Camera.main.aspect >= 0.7 )
			_border_size = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2f + Screen.width * BorderForIPad.Value, 0 )).x;
			else
			_border_size = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2f + Screen.width * BorderForIPhone.Value, 0 )).x;

			_step_size = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0 )).x;
			// Two fifths of the world width between the border and the right screen edge; with
			// border x 100 and edge x 600 the step is 2*500/5 = 200.
			_step_size = 2f* ( _step_size - _border_size  )/5f;

			Step.Value = _step_size;

			Finish();
		}

	}
}
