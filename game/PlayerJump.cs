using UnityEngine;

public class PlayerJump : MonoBehaviour
{
	public bool climbing = false;
	public float jumpForce = 5f;
	
	public virtual void Jump () {
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
	}
	
	/// <summary>
	/// Each blob keeps its own entry of takeJumpCommand, the number in its name "Liquid N": true
	/// while it touches the ground.
	/// </summary>
	public virtual void OnCollisionEnter2D (Collision2D collision) { SetTakeJumpCommand(true); }
	
	public virtual void OnCollisionExit2D (Collision2D collision) { SetTakeJumpCommand(false); }
	
	private void SetTakeJumpCommand (bool onGround) {
		FindObjectOfType<UniversalControls>().takeJumpCommand[int.Parse(name.Substring("Liquid ".Length))] = onGround;
	}
}
