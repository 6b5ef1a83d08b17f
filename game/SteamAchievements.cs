/*
 * Declares a private enum of fifteen achievement identifiers, numbered 0 to 14 in declaration
 * order, inside a MonoBehaviour with no other members.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

class SteamAchievements : MonoBehaviour
{
    private enum Achievement : int
    {
        COMPELTE_WORLD_1,
        COMPELTE_WORLD_2,
        COMPELTE_WORLD_3,
        COMPELTE_WORLD_4,
        COMPELTE_WORLD_5,
        COMPELTE_WORLD_6,
        COMPELTE_WORLD_7,
        COMPELTE_WORLD_8,
        COMPELTE_WORLD_9,
        COMPLETE_LP1_1,
        COMPLETE_LP1_2,
        COMPLETE_LP1_3,
        ALWAYS_THERE,
        PACIFIST_RUN,
        GOD_MODE
    }
}
