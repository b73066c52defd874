using UnityEngine;

/// <summary>
/// Base of the game's single components: Instance returns the live T of the scene, or puts a T on a
/// new GameObject when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new scene finds or makes its own.
			if (mInstance == null)
			{
				mInstance = (T)FindObjectOfType (typeof(T));
				if (mInstance == null)
				{
					GameObject singletonObject = new GameObject (typeof(T).ToString ());
					mInstance = singletonObject.AddComponent<T> ();
				}
			}
			return mInstance;
		}
	}
}
