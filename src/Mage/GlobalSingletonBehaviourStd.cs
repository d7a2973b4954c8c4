using UnityEngine;

/// <summary>
/// Single behaviour of type T for the whole game: Instance finds the one in the scene or creates it
/// on a new GameObject that is kept across scene loads.
/// </summary>
public class GlobalSingletonBehaviourStd<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					// Awake of the new component already sets _instance.
					var obj = new GameObject(typeof(T).Name);
					_instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Destroys the instance's GameObject and forgets it.
	/// </summary>
	public static void Release()
	{
		if (_instance != null)
		{
			Destroy(_instance.gameObject);
		}
		_instance = null;
	}

	void Awake()
	{
		_instance = (T)(object)this;
		DoAwake();
	}

	protected virtual void DoAwake()
	{

	}
}
