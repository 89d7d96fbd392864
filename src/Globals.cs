/*
 * Shared values: physics layer indices, thresholds, PlayerPrefs keys, resource path templates,
 * identifier strings and UI colors. These are public static fields, not const or readonly, so an
 * assignment anywhere changes the value for every reader. Layer indices are looked up once, when
 * the class is first used.
 */
using UnityEngine;

/// <summary>
/// These values are used throughout the game and have been fine tuned over time.
/// Modify this with caution or else things can become broken.
/// </summary>
public static class Globals
{
    /// <summary>
    /// NameToLayer returns -1 for a name that is not defined in the project's layer settings, so a
    /// renamed layer quietly becomes -1 here.
    /// </summary>
    public static int BALL_TRAY_LAYER = LayerMask.NameToLayer("BallTray");
    public static int HOOP_TRIGGER_LAYER = LayerMask.NameToLayer("HoopTrigger");
    public static int RIM_LAYER = LayerMask.NameToLayer("Rim");
    public static int BACKBOARD_LAYER = LayerMask.NameToLayer("Backboard");
    public static int HOOP_NET_LAYER = LayerMask.NameToLayer("HoopNet");
    public static int NETTING_LAYER = LayerMask.NameToLayer("Netting");
    public static int BALL_LAYER = LayerMask.NameToLayer("Ball");
    public static int CABINET_LAYER = LayerMask.NameToLayer("Cabinet");
    public static int SIDE_LAYER = LayerMask.NameToLayer("Side");
    public static int FRAME_LAYER = LayerMask.NameToLayer("Frame");
    public static int REGISTER_SHOT_LAYER = LayerMask.NameToLayer("RegisterShotTrigger");
    public static int START_SHOT_LAYER = LayerMask.NameToLayer("StartShotTrigger");
    
    /// <summary>
    /// HEATING_UP_TARGET (3) is below ON_FIRE_TARGET (6), so a count that rises one step at a time
    /// always crosses the first before the second.
    /// </summary>
    public static int HEATING_UP_TARGET = 3;
    public static int ON_FIRE_TARGET = 6;
    public static int FREE_CURRENCY_AMOUNT = 200;
    public static string HASH_KEY = "HASH_KEY_PLACEHOLDER";
    public static string ENCRYPT_KEY = "ENCRYPTION_KEY_PLACEHOLDER_32CHR";
    /// <summary>
    /// AudioManager.InitCommonAudio reads this PlayerPrefs key and falls back to 0.6 when nothing
    /// is stored under it.
    /// </summary>
    public static string MUSIC_VOLUME_KEY = "Music_Volume";
    public static string SOUND_VOLUME_KEY = "Sound_Volume";

    public static string NO_IMAGE_SPRITE_PATH = "UI/Textures/No_Image_Available";
    /// <summary>
    /// These are string.Format templates, e.g. string.Format(BALL_ICON_TEXTURE_PATH, "Red") gives
    /// Balls/UI/Red/Icon.
    /// </summary>
    public static string MOD_TEXTURE_PATH = "UI/Textures/Mods/{0}";
    public static string BALL_ICON_TEXTURE_PATH = "Balls/UI/{0}/Icon";

    /// <summary>
    /// Code that refers to these constants picks up any change, but a copy of the old text stored
    /// elsewhere will no longer match.
    /// </summary>
    public static string CONFIRM_YES = "str_confirm_yes";
    public static string CONFIRM_NO = "str_confirm_no";
    public static string CONFIRM_OK = "str_confirm_ok";
    public static string ITEM_SELL_TITLE = "str_sell_title";
    public static string ITEM_SELL_DESC = "str_sell_desc";
    public static string INVALID_ID = "INVALID_ID";

    /// <summary>
    /// Color takes channels from 0 to 1, so 0–255 values are divided by 255, e.g. 86/255 ≈ 0.337.
    /// Every alpha is 1.
    /// </summary>
    public static Color BLUE_FOREGROUND = new Color(0.0f, 86.0f / 255.0f, 1.0f, 1.0f);
    public static Color BLUE_BACKGROUND = new Color(0.0f, 2.0f / 255.0f, 13.0f / 255.0f, 1.0f);

    public static Color GREEN_FOREGROUND = new Color(0.2f, 1.0f, 0.0f, 1.0f);
    public static Color GREEN_BACKGROUND = new Color(0.0f, 92.0f / 255.0f, 4.0f / 255.0f, 1.0f);

    public static Color RED_FOREGROUND = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    public static Color RED_BACKGROUND = new Color(92.0f / 255.0f, 0.0f, 0.0f, 1.0f);

    /// <summary>
    /// Each foreground has a darker background partner, e.g. grey 46/255 ≈ 0.18 against 9/255 ≈
    /// 0.035.
    /// </summary>
    public static Color GREY_FOREGROUND = new Color(46.0f / 255.0f, 46.0f / 255.0f, 46.0f / 255.0f, 1.0f);
    public static Color GREY_BACKGROUND = new Color(9.0f / 255.0f, 9.0f / 255.0f, 9.0f / 255.0f, 1.0f);

    public static Color ORANGE_FOREGROUND = new Color(245.0f / 255.0f, 116.0f / 255.0f, 0.0f, 1.0f);
    public static Color ORANGE_BACKGROUND = new Color(17.0f / 255.0f, 8.0f / 255.0f, 0.0f, 1.0f);

    public static Color YELLOW_FOREGROUND = new Color(239.0f / 255.0f, 242.0f / 255.0f, 0.0f, 1.0f);
    public static Color YELLOW_BACKGROUND = new Color(107.0f / 255.0f, 100.0f / 255.0f, 0.0f, 1.0f);

    /// <summary>
    /// Each tier (legendary, platinum, gold, silver, bronze) has text, point, card and highlight
    /// colors. The legendary point and highlight colors are identical, as are platinum's text and
    /// point colors.
    /// </summary>
    public static Color LEGENDARY_TEXT_COLOR = new Color(163.0f / 255.0f, 171.0f / 255.0f, 1.0f, 1.0f);
    public static Color LEGENDARY_POINT_COLOR = new Color(19.0f / 255.0f, 0.0f / 255.0f, 1.0f, 1.0f);
    public static Color LEGENDARY_HIGHLIGHT_COLOR = new Color(19.0f / 255.0f, 0.0f / 255.0f, 1.0f, 1.0f);
    public static Color LEGENDARY_CARD_COLOR = new Color(0.0f, 1.0f / 255.0f, 128.0f / 255.0f, 1.0f);

    public static Color PLATINUM_TEXT_COLOR = new Color(148.0f / 255.0f, 148.0f / 255.0f, 148.0f / 255.0f, 1.0f);
    public static Color PLATINUM_POINT_COLOR = new Color(148.0f / 255.0f, 148.0f / 255.0f, 148.0f / 255.0f, 1.0f);
    public static Color PLATINUM_CARD_COLOR = new Color(38.0f / 255.0f, 38.0f / 255.0f, 38.0f / 255.0f, 1.0f);
    public static Color PLATINUM_HIGHLIGHT_COLOR = new Color(0.0f, 0.0f, 0.0f, 1.0f);

    /// <summary>
    /// Gold and silver use pure black text, unlike the tinted text of the other tiers.
    /// </summary>
    public static Color GOLD_TEXT_COLOR = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    public static Color GOLD_POINT_COLOR = new Color(1.0f, 206.0f / 255.0f, 0.0f, 1.0f);
    public static Color GOLD_CARD_COLOR = new Color(1.0f, 206.0f / 255.0f, 0.0f, 1.0f);
    public static Color GOLD_HIGHLIGHT_COLOR = new Color(253.0f / 255.0f, 1.0f, 107.0f / 255.0f, 1.0f);

    public static Color SILVER_TEXT_COLOR = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    public static Color SILVER_POINT_COLOR = new Color(240.0f / 255.0f, 240.0f / 255.0f, 240.0f / 255.0f, 1.0f);
    public static Color SILVER_CARD_COLOR = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f, 1.0f);
    public static Color SILVER_HIGHLIGHT_COLOR = new Color(240.0f / 255.0f, 240.0f / 255.0f, 240.0f / 255.0f, 1.0f);

    public static Color BRONZE_TEXT_COLOR = new Color(77.0f / 255.0f, 31.0f / 255.0f, 0.0f, 1.0f);
    public static Color BRONZE_POINT_COLOR = new Color(1.0f, 146.0f / 255.0f, 0.0f, 1.0f);
    public static Color BRONZE_CARD_COLOR = new Color(203.0f / 255.0f, 124.0f / 255.0f, 0.0f, 1.0f);
    public static Color BRONZE_HIGHLIGHT_COLOR = new Color(1.0f, 199.0f / 255.0f, 79.0f / 255.0f, 1.0f);
}
