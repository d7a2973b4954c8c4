/*
 * Picks a random 2D velocity whose absolute components add up to MaxSumOfVelocity and writes X and
 * Y when they are set; it never calls Finish.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {

	public class RandomVelocity : FsmStateAction {

		[RequiredField]
		public FsmFloat MaxSumOfVelocity;

		[ActionSection("Result")]

		public FsmFloat X;

		public FsmFloat Y;

		public override void Reset () {
			base.Reset ();

			MaxSumOfVelocity = null;

			X = null;
			Y = null;
		}

		public override void OnEnter () {
			float x = UnityEngine.Random.Range( -MaxSumOfVelocity.Value, MaxSumOfVelocity.Value ) * (UnityEngine.Random.value<0.5f?1:-1 );

			// y takes the rest of the budget: with M = 5 and x = -2, y is ±3.
			float y = MaxSumOfVelocity.Value - Mathf.Abs( x );
			y *= UnityEngine.Random.value<0.5f?1:-1 ;


			if ( ! X.IsNone ) { X.Value = x; }

			if ( ! Y.IsNone ) { Y.Value = y; }
		}



	}
}
