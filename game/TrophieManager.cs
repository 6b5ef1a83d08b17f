/*
 * Holds one flag, noEnemiesKilled, which starts true; nothing here changes it.
 */
using UnityEngine;

public class TrophieManager : MonoBehaviour
{
	public bool noEnemiesKilled = true;
}
