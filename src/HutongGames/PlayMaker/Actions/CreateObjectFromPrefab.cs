/*
 * Loads a prefab from Resources and spawns a copy of it. Without Async this happens at once in
 * OnEnter; with Async set, OnEnter starts a load request that OnUpdate polls each frame. The load
 * path is baseAddr followed by the string form of the name variable. Both paths hand the loaded
 * object to createGO, which works out position and rotation from the optional spawn point and the
 * offsets, instantiates locally or over the network, and writes the result to storeObject. After
 * each load attempt, successful or not, finishLoad is sent if it is set and the action finishes.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("ELTELIO")]
	[Tooltip("Creates a Game Object, ususing Prefab.")]
	public class CreateObjectFromPrefab : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Prefab name.")]
		public FsmVar name;

		[Tooltip("Base adr.")]
		public FsmString baseAddr;

		[Tooltip("Optional Spawn Point.")]
		public FsmGameObject spawnPoint;
		
		[Tooltip("Position. If a Spawn Point is defined, this is used as a local offset from the Spawn Point position.")]
		public FsmVector3 position;
		
		[Tooltip("Rotation. NOTE: Overrides the rotation of the Spawn Point.")]
		public FsmVector3 rotation;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("Optionally store the created object.")]
		public FsmGameObject storeObject;
		
		[Tooltip("Use Network.Instantiate to create a Game Object on all clients in a networked game.")]
		public FsmBool networkInstantiate;
		
		[Tooltip("Usually 0. The group number allows you to group together network messages which allows you to filter them if so desired.")]
		public FsmInt networkGroup;

		[Tooltip("Async load")]
		public FsmBool Async;
		[Tooltip("Async load")]
		public FsmEvent finishLoad;

		/// <summary>
		/// Request started by the async branch of OnEnter and polled by OnUpdate.
		/// </summary>
		private ResourceRequest rr;
		/// <summary>
		/// Holds the prefab from the synchronous load; the async branch passes its asset straight
		/// to createGO instead.
		/// </summary>
		private GameObject go;

		public override void Reset()
		{
			name = null;
			baseAddr = null;
			spawnPoint = null;
			// UseVariable with no variable attached makes these read as None, so createGO treats
			// position and rotation as unset until they are assigned.
			position = new FsmVector3 { UseVariable = true };
			rotation = new FsmVector3 { UseVariable = true };
			storeObject = null;
			networkInstantiate = false;
			networkGroup = 0;
			Async = null;
			go = null;
			finishLoad = null;
		}

		public override void OnEnter()
		{
			if (!Async.Value)
			{
				// Refreshes the variable so the load path uses its current value.
				name.UpdateValue();
				go = (GameObject) Resources.Load (baseAddr.Value + name.GetValue().ToString());
				if (!go) 		Debug.LogError("Cant load prefab !!!" +  baseAddr.Value + name.GetValue().ToString());
				else createGO (go);
				if(finishLoad != null)
					Fsm.Event(finishLoad);
				Finish();
			}
			if (Async.Value)
			{
				name.UpdateValue();
				rr =  Resources.LoadAsync<GameObject> (baseAddr.Value + name.GetValue().ToString());
				if(rr == null) 
				{
					Debug.LogError("Cant async load prefab !!!" +  baseAddr.Value + name.GetValue().ToString());
					Finish();
				}
			}
	   }
		
		public override void OnUpdate()
		{
			// Polled every frame until the request completes; the spawn, the event and Finish then
			// happen once.
			if (rr.isDone)
			{
				// A missing prefab is logged and nothing is spawned; the action still finishes.
				if (!(rr.asset as GameObject)) Debug.LogError("Cant async load prefab !!!" +  baseAddr.Value + name.GetValue().ToString());
				else createGO (rr.asset as GameObject);
				if(finishLoad != null)
					Fsm.Event(finishLoad);
				Finish();
			}
		}

		void createGO( GameObject _go )
		{
			Vector3 pos = Vector3.zero;
			Vector3 rot = Vector3.zero;
			
			// get the spawn point position/rotation
			
			if (spawnPoint.Value != null)
			{
				pos = spawnPoint.Value.transform.position;		
				
				// The offset is added along world axes, and the spawn point's rotation is not
				// applied to it. Example: a spawn point at (1,0,0) with position (0,2,0) gives
				// (1,2,0).
				if (!position.IsNone)
				{
					pos += position.Value;		// add optional local offset
				}
				
				// Without an explicit rotation, the copy takes the spawn point's euler angles.
				rot = (rotation.IsNone) ? spawnPoint.Value.transform.eulerAngles : rotation.Value;
			}
			else // no spawn point
			{
				if (!position.IsNone)
				{
					pos = position.Value;
				}
				
				if (!rotation.IsNone)
				{
					rot = rotation.Value;
				}
			}
			
			GameObject temp;
			
			if (!networkInstantiate.Value)
			{	// use Unity's Instantiate
				temp = GameObject.Instantiate (_go, pos, Quaternion.Euler(rot)) as GameObject;
			}
			else
			{	// use Network.Instantiate
				temp = Network.Instantiate(_go, pos, Quaternion.Euler(rot), networkGroup.Value) as GameObject;
			}
			
			// Written on every spawn, replacing any object stored earlier.
			storeObject.Value = temp;
		}
	}
}
