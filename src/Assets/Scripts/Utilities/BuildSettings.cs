using UnityEngine;

/// <summary> A settings asset loaded from Resources "Build Settings/[type name]", else defaults. </summary>
public class BuildSettings<T> : ScriptableObject where T : BuildSettings<T>
{
	protected static T m_instance;
	protected static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = Resources.Load("Build Settings/" + typeof(T).Name, typeof(T)) as T;
				if (!m_instance)
				{
					Debug.LogError("Could not find " + typeof(T).Name + " in Resources! Default values used all around.");
					m_instance = CreateInstance<T>();
				}
			}
			return m_instance;
		}
	}
}
