/*
 * Each physics step sets the horizontal velocity to speed times boost in the held direction. The
 * Boost coroutine raises boost for boostTime seconds, and Jump applies one upward impulse.
 */
using System.Collections;
using UnityEngine;

public class RealCompanion : MonoBehaviour
{
	public bool goLeft = false;
	public bool goRight = false;
	public float zeta = 0; // 1 while the primary button is held in the zeta levels.
	public float speed = 3f;
	public float boost = 1;
	public float boostMultiplier = 2f;
	public float boostTime = 0.5f;
	public float jumpForce = 5f;
	
	public virtual void FixedUpdate () {
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(((goRight ? 1 : 0) - (goLeft ? 1 : 0)) * speed * boost, body.velocity.y);
	}
	
	public virtual IEnumerator Boost () {
		boost = boostMultiplier;
		yield return new WaitForSeconds(boostTime);
		// When Boost runs overlap, each one resets boost to 1 as its own wait ends, so the
		// earliest finisher ends the boost for all of them.
		boost = 1;
	}
	
	public virtual IEnumerator Jump () {
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
		yield break;
	}
}
