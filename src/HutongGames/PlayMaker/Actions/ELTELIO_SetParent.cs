/*
 * Reparents one object under another, both chosen through owner-default fields, then optionally
 * zeroes its local position and rotation, and finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip("Set parent (custom) for Game Object (custom)")]
    public class ELTELIO_SetParent : FsmStateAction
    {

		[ActionSection("Objects")]

        [RequiredField]
        [Tooltip("The Game Object .")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The new parent for the Game Object.")]
        public FsmOwnerDefault parent;

        [Tooltip("Set the local position to 0,0,0 after parenting.")]
        public FsmBool resetLocalPosition;

        [Tooltip("Set the local rotation to 0,0,0 after parenting.")]
        public FsmBool resetLocalRotation;

        public override void Reset()
        {
            gameObject = null;
            parent = null;
            resetLocalPosition = null;
            resetLocalRotation = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget( gameObject );

            GameObject newParent = Fsm.GetOwnerDefaultTarget( parent );

            // Nothing happens when the child is missing or is the same object as the parent; a
            // missing parent detaches the child to the scene root.
            if (go != null && go != newParent)
            {
                // Assigning transform.parent keeps the world position, so the resets below are
                // what snap the child to the parent's origin and orientation.
                go.transform.parent = newParent == null ? null : newParent.transform;

                if (resetLocalPosition.Value)
                {
                    go.transform.localPosition = Vector3.zero;
                }

                if (resetLocalRotation.Value)
                {
                    go.transform.localRotation = Quaternion.identity;
                }
            }

            Finish();
        }
    }
}
