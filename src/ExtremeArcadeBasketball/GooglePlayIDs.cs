/*
 * Holds named string constants for the game's Play Games achievements and leaderboards, one per
 * achievement or leaderboard.
 */
namespace ExtremeArcadeBasketball
{
    /// <summary>
    /// Being const, these values are copied into every calling assembly at compile time, so
    /// changing one means rebuilding the code that uses it.
    /// </summary>
    public static class GooglePlayIDs
    {
        public const string achievement_double_gs = "ACHIEVEMENT_DOUBLE_GS_ID";
        public const string achievement_money_shot = "ACHIEVEMENT_MONEY_SHOT_ID";
        public const string achievement_hes_on_fire = "ACHIEVEMENT_HES_ON_FIRE_ID";
        /// <summary>
        /// Leaderboard and achievement constants are interleaved rather than grouped; each name's
        /// prefix tells which kind it is.
        /// </summary>
        public const string leaderboard_item_collection_inventory = "LEADERBOARD_ITEM_COLLECTION_INVENTORY_ID";
        public const string achievement_all_about_the_benjamins = "ACHIEVEMENT_ALL_ABOUT_THE_BENJAMINS_ID";
        public const string achievement_straight_ballin = "ACHIEVEMENT_STRAIGHT_BALLIN_ID";
        public const string achievement_high_scoring = "ACHIEVEMENT_HIGH_SCORING_ID";
        public const string achievement_makin_it_rain = "ACHIEVEMENT_MAKIN_IT_RAIN_ID";
        public const string achievement_pro = "ACHIEVEMENT_PRO_ID";
        /// <summary>
        /// Lifetime totals for points and for currency each have their own leaderboard constant.
        /// </summary>
        public const string leaderboard_lifetime_points_total = "LEADERBOARD_LIFETIME_POINTS_TOTAL_ID";
        /// <summary>
        /// The single-game points leaderboards come one per mode: special, moving hoop and static
        /// hoop.
        /// </summary>
        public const string leaderboard_points__single_game__special_mode = "LEADERBOARD_POINTS_SINGLE_GAME_SPECIAL_MODE_ID";
        public const string achievement_hoarder = "ACHIEVEMENT_HOARDER_ID";
        public const string leaderboard_lifetime_currency_total = "LEADERBOARD_LIFETIME_CURRENCY_TOTAL_ID";
        public const string achievement_collector = "ACHIEVEMENT_COLLECTOR_ID";
        public const string leaderboard_points__single_game__moving_hoop_mode = "LEADERBOARD_POINTS_SINGLE_GAME_MOVING_HOOP_MODE_ID";
        public const string achievement_grabbin_them_balls = "ACHIEVEMENT_GRABBIN_THEM_BALLS_ID";
        public const string achievement_veteran = "ACHIEVEMENT_VETERAN_ID";
        public const string achievement_millionaire = "ACHIEVEMENT_MILLIONAIRE_ID";
        public const string achievement_gettin_paid = "ACHIEVEMENT_GETTIN_PAID_ID";
        public const string achievement_rookie = "ACHIEVEMENT_ROOKIE_ID";
        public const string leaderboard_points__single_game__static_hoop_mode = "LEADERBOARD_POINTS_SINGLE_GAME_STATIC_HOOP_MODE_ID";
    }
}
