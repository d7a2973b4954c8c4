using System;
using UnityEngine;
using Random = UnityEngine.Random;
using HutongGames;		//Necesario para tratar con variables PlayMaker
using HutongGames.PlayMaker;		//Necesario para crear acciones PlayMaker

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip ("...")]
	[ActionCategory( "ELTELIO" )]
	public class ELTELIO_isNull : FsmStateAction
		//base variable -> next state
	{
		
		[UIHint(UIHint.Variable)]
		[ActionSection("Variable")]
		public FsmVar Var; //BaseVar
		[ActionSection("Events")]
		public FsmEvent isNull;
		public FsmEvent isNotNull;
		
		public override void Reset()
		{
			Var = null;
			isNull = null;
			isNotNull = null;
		}

		public override void OnEnter()
		{

			if (Var.IsNone) { Finish() ; return; }

			System.Object a = Var.GetValue();

			// Only a null reference sends isNull.
			if(a != null) 
				Fsm.Event(isNotNull);
			else 
				Fsm.Event(isNull);

			Finish() ;
		}
	}

}
