/*
 * Loads a Material, a Mesh or both from Resources and applies them to the owner object. Each path
 * is a base prefix followed by a name: the int variable if it is set, else the string variable,
 * else the object's own name. A load that returns null only logs the path it tried. The material
 * branch adds a MeshRenderer when the object has no Renderer, but the mesh branch reads an
 * existing MeshFilter.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ELTELIO")]
    [Tooltip(" Change texture and mesh")]
    public class ELTELIO_LoadNewMaterialAndMesh : FsmStateAction
    {

		private GameObject	_go;

		private string		_name;
		private string 		_addr;
		private Material 	_material;
		private Mesh		_mesh;

		[ActionSection("GameObject")]
		
		public FsmOwnerDefault Owner;


		[ActionSection("Material")]
		
		public FsmBool 		LoadMaterial;

		public FsmString 	BaseMaterialAddr;

		[UIHint(UIHint.Variable)]
		public FsmString	MaterialStringName;

		[UIHint(UIHint.Variable)]
		public FsmInt 		MaterialIntName;

		[UIHint(UIHint.Variable)]
		public FsmMaterial 	MaterialResult;


		[ActionSection("Mesh")]

		public FsmBool 		LoadMesh;

		public FsmString 	BaseMeshAddr;

		[UIHint(UIHint.Variable)]
		public FsmString	MeshStringName;
		
		[UIHint(UIHint.Variable)]
		public FsmInt 		MeshIntName;

		[UIHint(UIHint.Variable)]
		public FsmObject 	MeshResult;


        public override void Reset()
        {
			_go 	= null;

			_name	= null;
			_addr	= null;
			_material = null;
			_mesh	= null;

			Owner	= null;

			LoadMaterial 	= null;
			BaseMaterialAddr = null;
			MaterialStringName	= null;
			MaterialIntName	= null;
			MaterialResult 	= null;

			LoadMesh		= null;
			BaseMeshAddr 	= null;
			MeshStringName 	= null;
			MeshIntName 	= null;
			MeshResult 		= null;

        }

        public override void OnEnter()
        {
			_go = Fsm.GetOwnerDefaultTarget( Owner );

			if ( null == _go ) { Debug.Log( "No go!" ); Finish(); return; }

			if ( LoadMaterial.Value ) {

				// The prefix is joined to the name with no separator, so it must end with its own
				// slash; base "Skins/" with MaterialIntName 3 loads "Skins/3".
				if ( BaseMaterialAddr.IsNone ) { _addr = string.Empty; } else { _addr = BaseMaterialAddr.Value; }


				if ( ! MaterialIntName.IsNone ) { _addr += MaterialIntName.Value; } 
				else if ( ! MaterialStringName.IsNone ) { _addr += MaterialStringName.Value; } 
				else { _addr += _go.name; }


				// Resources.Load searches the project's Resources folders and returns null when no
				// asset of this type exists at the path.
				_material = Resources.Load<Material>( _addr );

				if ( _material == null ) { Debug.Log( "Cant load material ! (" + _addr + ")" ); } 
				else {

					if ( !MaterialResult.IsNone ) { MaterialResult.Value = _material; }

					if ( _go.GetComponent<Renderer>() == null ) { _go.AddComponent<MeshRenderer>(); }

					_go.GetComponent<Renderer>().material = _material;

				}
			}



			if ( LoadMesh.Value ) {

				// _addr is rebuilt from the start here, so nothing from the material path carries
				// into the mesh path.
				if ( BaseMeshAddr.IsNone ) { _addr = string.Empty; } else { _addr = BaseMeshAddr.Value; }

				
				if ( ! MeshIntName.IsNone ) { _addr += MeshIntName.Value; } 
				else if ( ! MeshStringName.IsNone ) { _addr += MeshStringName.Value; } 
				else { _addr += _go.name; }
				
				
				_mesh = Resources.Load<Mesh>( _addr );
				
				if ( null == _mesh ) { Debug.Log( "Cant load mesh ! (" + _addr + ")" ); } 
				else {
					if ( ! MeshResult.IsNone ) { MeshResult.Value = _mesh; }

					_go.GetComponent<MeshFilter>().mesh = _mesh;
				}
				
			}


            Finish();
        }

    }
}
