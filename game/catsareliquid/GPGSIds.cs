/*
 * Holds a fixed set of achievement identifier strings as public constants, so other code can refer
 * to each achievement by a named field instead of repeating the string.
 */
namespace catsareliquid
{
    /// <summary>
    /// The class is static and has only const members, so it has no instances or state. Const
    /// values are copied into each calling assembly at compile time, so changing a value means
    /// rebuilding the code that uses it.
    /// </summary>
    public static class GPGSIds
    {
        /// <summary>
        /// Each field has a distinct value, so no two names resolve to the same identifier.
        /// </summary>
        public const string achievement_please_dont_do_this = "YOUR_ACHIEVEMENT_ID_PLEASE_DONT_DO_THIS";
        public const string achievement_flying_is_also_a_thing = "YOUR_ACHIEVEMENT_ID_FLYING_IS_ALSO_A_THING";
        public const string achievement_always_there = "YOUR_ACHIEVEMENT_ID_ALWAYS_THERE";
        public const string achievement_new_things_to_interact_with = "YOUR_ACHIEVEMENT_ID_NEW_THINGS_TO_INTERACT_WITH";
        public const string achievement_ghost = "YOUR_ACHIEVEMENT_ID_GHOST";
        public const string achievement_a_gray_square = "YOUR_ACHIEVEMENT_ID_A_GRAY_SQUARE";
        public const string achievement_turning_into_liquid_is_a_thing = "YOUR_ACHIEVEMENT_ID_TURNING_INTO_LIQUID_IS_A_THING";
        public const string achievement_nothing_lasts_forever = "YOUR_ACHIEVEMENT_ID_NOTHING_LASTS_FOREVER";
        public const string achievement_the_reset = "YOUR_ACHIEVEMENT_ID_THE_RESET";
        public const string achievement_boost = "YOUR_ACHIEVEMENT_ID_BOOST";
        public const string achievement_movement_is_impossible = "YOUR_ACHIEVEMENT_ID_MOVEMENT_IS_IMPOSSIBLE";
        public const string achievement_jump = "YOUR_ACHIEVEMENT_ID_JUMP";
        public const string achievement_the_exit = "YOUR_ACHIEVEMENT_ID_THE_EXIT";
        public const string achievement_pacifist_run = "YOUR_ACHIEVEMENT_ID_PACIFIST_RUN";
        public const string achievement_god_mode = "YOUR_ACHIEVEMENT_ID_GOD_MODE";
        public const string achievement_its_all_gone = "YOUR_ACHIEVEMENT_ID_ITS_ALL_GONE";
    }
}
