/*
 * Marks a singleton component class with flags that MonoBehaviourSingleton reads through
 * reflection on its first access.
 */
using System;

namespace Beldero.Utils {
	[AttributeUsage(AttributeTargets.Class)]
	public class MonoBehaviourSingletonAttribute: Attribute {
		#region Constructors

		public MonoBehaviourSingletonAttribute(bool only_active = false, bool auto_create = false, bool dont_destroy_on_load = false) {
			OnlyActive = only_active;
			AutoCreate = auto_create;
			DontDestroyOnLoad = dont_destroy_on_load;

			// Outside play mode, auto-creation and DontDestroyOnLoad are forced off whatever was
			// passed.
			if (!UnityEngine.Application.isPlaying) {
				AutoCreate = false;
				DontDestroyOnLoad = false;
			}
		}

		#endregion Constructors

		#region Properties

		public bool OnlyActive { get; private set; }

		public bool AutoCreate { get; private set; }

		public bool DontDestroyOnLoad { get; private set; }

		#endregion Properties
	}
}
