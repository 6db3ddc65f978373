/*
 * Destroys its object once its default animation clip's length has passed.
 */
using UnityEngine;
 
[AddComponentMenu("Utilities/Destroy After Animation")]
public class DestroyAfterAnimation : MonoBehaviour {
	
		void Start () {
			Destroy(gameObject, animation.clip.length);
		}
}
