/*
 * Lets the player drag a row of sibling objects named by number from 1 to 33 under Stories, and on
 * release picks which one becomes current. OnEnter finds the selected child and its numbered
 * neighbours, parents the neighbours to it 1500 units left and right so they move with it, and
 * records where the drag began. Each frame the selected child eases toward the pointer's x, held
 * back at the first and last item. On button release, Exit writes the three objects to the output
 * variables and fires a left, right or centre event by how far the child moved.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using HutongGames;		//Necesario para tratar con variables PlayMaker
using HutongGames.PlayMaker;		//Necesario para crear acciones PlayMaker

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip (".")]
	[ActionCategory( "ELTELIO" )]
	public class ELTELIO_StoriesDrag : FsmStateAction
	{
		[ActionSection("Game Objects")]
		public FsmGameObject Stories;
		public FsmGameObject LeftSt;
		public FsmGameObject RightSt;
		public FsmGameObject CenterSt;

		[ActionSection("Params")]
		public FsmInt Selected;
		public FsmFloat ChangeDist;

		[ActionSection("Events")]
		public FsmEvent ToLeft;
		public FsmEvent ToRight;
		public FsmEvent ToCenter;

		private GameObject St_go;
		private GameObject Ls_go;
		private GameObject Rs_go;
		private GameObject Cs_go;
		private GameObject Parent_go;

		private float Ch_dist;//Changing distance : Set Dist for changing Left&&RightViews. Otherwise back to center
		private int Curr_s;

		//drag
		private float offset;
		private Vector3 pos;
		private float startpos;

		private float z;



		public override void Reset()
		{

			Stories = null;
			St_go = null;

			LeftSt = null;
			Ls_go = null;
			Cs_go = null;

			RightSt = null;
			Rs_go = null;

			Selected = null;
			Curr_s = 1;
			ChangeDist = null;
			Ch_dist = 0;
		}

		public override void OnEnter()
		{
			St_go = Stories.Value;		
			Ch_dist = ChangeDist.Value;

			Curr_s = Selected.Value;

			// Neighbours are only looked up inside 1 to 33, so the first item has no left one and
			// the last no right one.
			if (Curr_s >1) 	Ls_go = MgUnityExtension.FindChild(St_go, "" + (Curr_s - 1).ToString()  );
			else Ls_go = null;
			if (Curr_s < 33) 	Rs_go = MgUnityExtension.FindChild(St_go, "" + (Curr_s + 1).ToString()  );
			else Rs_go = null;
			Cs_go = MgUnityExtension.FindChild(St_go, Curr_s.ToString()  );

			
			pos = Cs_go.transform.position;
			z = pos.z;
			// Keeps the gap between the grab point and the object's x, so the object does not jump
			// to the pointer when dragging starts.
			offset = pos.x - Camera.main.ScreenToWorldPoint(InputMT.mousePosition).x; 
			startpos = pos.x;

			if(Rs_go != null) 
			{
				Rs_go.transform.SetParent(Cs_go.transform);
				pos.x += 1500;
				Rs_go.transform.position = pos;	 
				// pos is restored after placing the neighbour because OnUpdate and the left
				// neighbour both reuse it.
				pos.x -= 1500;
				Rs_go.SetActive(true);
			}
			if(Ls_go != null) 
			{
				Ls_go.transform.SetParent(Cs_go.transform);
				pos.x -= 1500;
				Ls_go.transform.position = pos;
				pos.x += 1500;
				Ls_go.SetActive(true);
			}


		}

		 public override void OnUpdate()
		{
			pos.x = Camera.main.ScreenToWorldPoint( InputMT.mousePosition).x + offset; 
			// The first item cannot move right past the Stories x and the last cannot move left
			// past it, so no empty side is pulled into view.
			if(Curr_s == 1) 
			{
				if( pos.x > St_go.transform.position.x ) pos.x = St_go.transform.position.x;
			}
			else if(Curr_s == 33) 
			{
				if( pos.x < St_go.transform.position.x ) pos.x = St_go.transform.position.x;
			}

			pos.z = z;
			// Eases instead of snapping; at 60 fps t is about 7/60 = 0.117, so the object covers
			// roughly 12 percent of the remaining gap each frame.
			Cs_go.transform.position = Vector3.Lerp(Cs_go.transform.position, pos, Time.deltaTime * 7f);



			if(InputMT.GetMouseButtonUp(0))
			{ 
				
				Exit();
				
			}
		
		}

		private void Exit()
		{
			LeftSt.Value = Ls_go;
			RightSt.Value = Rs_go;
			CenterSt.Value = Cs_go;

			// The sign of the displacement picks the event; with startpos 0 and ChangeDist 100,
			// ending at x 200 gives -200 < -100, so ToRight, ending at -200 gives ToLeft, and
			// anything within 100 gives ToCenter.
			if(startpos - Cs_go.transform.position.x < - Ch_dist) //R
			{
				Fsm.Event(ToRight);
				return;
				
			}
			else if(  startpos - Cs_go.transform.position.x > Ch_dist )
			{
				Fsm.Event(ToLeft);
				return;
				
			}
			else
			{
				Fsm.Event(ToCenter);
				return;
			}
		}
	}
}
