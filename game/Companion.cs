/*
 * While movementAllowed is set, each physics step sets the horizontal velocity to speed in the
 * held direction and keeps the vertical velocity.
 */
using UnityEngine;

public class Companion : MonoBehaviour
{
	public bool goLeft = false;
	public bool goRight = false;
	public bool movementAllowed = false;
	public float speed = 3f;
	
	public virtual void FixedUpdate () {
		if (movementAllowed) 
		{
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			// The direction term is 1 for right, -1 for left, and 0 when both or neither are set,
			// so speed 3 with only goLeft gives an x velocity of -3.
			body.velocity = new Vector2(((goRight ? 1 : 0) - (goLeft ? 1 : 0)) * speed, body.velocity.y);
		}
	}
}
