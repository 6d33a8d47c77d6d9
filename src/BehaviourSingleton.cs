using UnityEngine;

/// <summary>
/// The one instance of T: the scene's own if it has one, else one made on a new object.
/// </summary>
public class BehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance_;

	public static T instance {
		get {
			if (instance_ == null)
				instance_ = Object.FindObjectOfType<T>();
			if (instance_ == null)
				instance_ = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance_;
		}
	}
}
