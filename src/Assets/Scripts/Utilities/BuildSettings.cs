using UnityEngine;

/// <summary> A settings asset loaded from Resources "Build Settings/[type name]", else defaults. </summary>
public class BuildSettings<T> : ScriptableObject where T : BuildSettings<T>
{
	private static T s_instance;
	protected static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Resources.Load("Build Settings/" + typeof(T).Name, typeof(T)) as T;
				if (!s_instance)
				{
					Debug.LogError("Could not find " + typeof(T).Name + " in Resources! Default values used all around.");
					s_instance = CreateInstance<T>();
				}
			}
			return s_instance;
		}
	}
}
