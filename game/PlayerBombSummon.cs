/*
 * Summon clones the playerBomb object and places the copy at this object's position.
 */
using UnityEngine;

public class PlayerBombSummon : MonoBehaviour
{
	public GameObject playerBomb;
	
	public virtual void Summon () {
		Instantiate(playerBomb).transform.position = transform.position;
	}
}
