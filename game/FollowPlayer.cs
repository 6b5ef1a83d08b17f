/*
 * Each frame, moves this object to the player's x and y while keeping its own z.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
	public Transform player;
	
	public virtual void Update () {
		transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
	}
}
