/*
 * At startup, loads the challenge graph and saved settings, then destroys its own GameObject.
 */
using UnityEngine;

[AddComponentMenu("Utilities/Static Init")]
public class StaticInit : MonoBehaviour {
	public TextAsset m_challengeGraph;
	void Awake ()
	{
		ChallengeGraph.Initialize(m_challengeGraph);
		GameSettings.LoadSettings();
		Destroy(gameObject);
	}
}
