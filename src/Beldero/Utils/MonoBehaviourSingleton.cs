/*
 * Gives each subclass type T one shared component instance, either found in the scene or created
 * on demand through Instance. The first read of Instance loads the class's
 * MonoBehaviourSingletonAttribute. InitInstance then searches the scene and, if nothing is found,
 * builds a new GameObject holding T. A created object that is not allowed to stay live is hidden,
 * deactivated and reported as null. Awake and OnEnable register each live component through the
 * protected setter, and OnApplicationQuit makes Instance return null for the rest of play mode.
 */
using System;
using UnityEngine;

namespace Beldero.Utils {
	public abstract class MonoBehaviourSingleton<T>: MonoBehaviour where T: MonoBehaviour {
		private static T _instance = null;
		private static object _lock = new System.Object();
		private static MonoBehaviourSingletonAttribute _attr = null;
		private static HideFlags _hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.HideAndDontSave;
		private static bool is_hidden = false;

		#region Constructors

		protected MonoBehaviourSingleton () {

		}

		#endregion Constructors

		#region Static Methods

		private static void InitAttr() {
			// A class without the attribute gets one with every flag false, so it is never
			// auto-created.
			object[] attributes = typeof(T).GetCustomAttributes(typeof(MonoBehaviourSingletonAttribute), true);
			if (attributes == null || attributes.Length == 0) {
				_attr = new MonoBehaviourSingletonAttribute(false, false, false);
			} else {
				_attr = attributes[0] as MonoBehaviourSingletonAttribute;
			}
		}

		private static void InitInstance() {
			_instance = (T)UnityEngine.Object.FindObjectOfType(typeof(T));
			is_hidden = false;

			if (_instance == null) {
				GameObject obj = new GameObject(typeof(T).ToString());
				_instance = obj.AddComponent<T>();
				
				// When auto-creation is off, or outside play mode, the object only marks the
				// search as done: it is hidden and disabled, and Instance returns null for it.
				if (!_attr.AutoCreate || !Application.isPlaying) {
					obj.hideFlags = _hideFlags;
					obj.SetActive(false);
					_instance.hideFlags = _hideFlags;
					_instance.enabled = false;
					is_hidden = true;
				} else if (_attr.DontDestroyOnLoad) {
					DontDestroyOnLoad(obj);
				}
			}
		}

        private static bool applicationIsQuitting = false;

		#endregion Static Methods

		#region Properties

		public static T Instance {
			get {
                if(applicationIsQuitting) {
					if(Application.isPlaying)
						return null;

					applicationIsQuitting = false;
				}

				lock(_lock) {
					if (_attr == null) {
						InitAttr();
					}

					if(_instance == null) {
						InitInstance();
					}

					return is_hidden ? null : _instance;
				}
			}
			
			protected set {
				if(applicationIsQuitting) {
					if(Application.isPlaying)
                    	return;

					applicationIsQuitting = false;
				}

				lock(_lock) {
					if(value == null) {
						if(is_hidden)
							return;

	                    _instance = null;
					} else {
						_instance = value;
					}

					is_hidden = false;
				}
			}
		}

		#endregion Properties

		#region Methods

		void Awake() {
			Instance = GetComponent<T>();
		}

		void OnEnable() {
			Instance = GetComponent<T>();
		}

		void OnApplicationQuit() {
			applicationIsQuitting = true;
		}

		#endregion Methods
	}
}
