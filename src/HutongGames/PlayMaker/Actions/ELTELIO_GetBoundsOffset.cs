/*
 * Reads the owner's Renderer bounds, writes half their width or half their height into whichever
 * offset outputs are switched on, and finishes at once. When the owner or its renderer is missing,
 * it logs an error and finishes without touching the outputs.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("Return bounds Offset (!!! use global scale !!!)")]
    public class ELTELIO_GetBoundsOffset : FsmStateAction
    {
		private GameObject  _go;
		private Renderer	_renderer;

		private Vector3	_losyScale;
		private Bounds	_bounds;

		[ActionSection("GameObject")]
		[RequiredField]
        public FsmOwnerDefault Owner;

		[ActionSection("Bounds offset")]

		public FsmBool GetLeftOffset;
		public FsmFloat LeftOffset;

		public FsmBool GetRightOffset;
		public FsmFloat RightOffset;

		public FsmBool GetTopOffset;
		public FsmFloat TopOffset;

		public FsmBool GetBotOffset;
		public FsmFloat BotOffset;


        public override void Reset()
        {
			_go = null;
			_renderer = null;
			_losyScale = Vector3.one;
			_bounds = default( Bounds );
        }

        public override void OnEnter()
        {
			_go = Fsm.GetOwnerDefaultTarget( Owner );

			if ( null == _go ) {
				Debug.LogError( " No game obj " );
				Finish();
				return;
			}
			
			_renderer = _go.GetComponent<Renderer>();


			if ( null == _renderer ) {
				Debug.LogError( " No renderer " );
				Finish();
				return;
			}

			// Renderer.bounds is the world-space axis-aligned box, so the object's scale and
			// rotation are already included in these sizes.
			_bounds = _renderer.bounds;  


			_losyScale = _go.transform.lossyScale;

			// Left and right get the same half-width, and top and bottom the same half-height; a
			// bounds size of (4, 2) gives 2 for each side and 1 for top and bottom.
			if ( GetLeftOffset.Value ) { LeftOffset.Value = _bounds.size.x / 2;  }

			if ( GetRightOffset.Value ) { RightOffset.Value = _bounds.size.x / 2; }

			if ( GetTopOffset.Value ) { TopOffset.Value = _bounds.size.y / 2; }
			
			if ( GetBotOffset.Value ) { BotOffset.Value = _bounds.size.y / 2; }



            Finish();
        }

    }
}
