/*
 * Moves its object to the last input position plus an offset each frame, keeping its own depth.
 */
using UnityEngine;

[AddComponentMenu("Utilities/Cursor Follower")]
public class CursorFollower : MonoBehaviour {
	 public Vector2 m_offset;
	 
	 void Update()
	 {
		 UpdatePosition();
	 }
	 
	 public void UpdatePosition()
	 {
		 transform.position = new Vector3(HybridInput.LastInputPosition.x + m_offset.x, HybridInput.LastInputPosition.y + m_offset.y, transform.position.z);
	 }
	 
	 public void SetSpriteUV(SpriteUV suv)
	 {
		 Sprite sprite = GetComponent<Sprite>();
		 // Without a Sprite component the call does nothing.
		 if (sprite != null) {
			 sprite.SetSpriteUV(suv);
		 }
	 }
}
