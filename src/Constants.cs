/*
 * Holds shared strings in one place: the game and menu scene names, map identifiers for particular
 * points in the map order, ad placement keys and a few other keys. The fields are static but not
 * readonly, so any code can reassign them.
 */
using UnityEngine;

public static class Constants 
{


    /// <summary>
    /// The map button passes this to SceneManager.LoadScene, so it must match a scene name in the
    /// build.
    /// </summary>
    public static string GameSceneName = "test2";
    public static string MapSelectName = "new_menu";
    public static string MAP_TUTORIAL = "01_A_TUTORIAL";
    public static string MAP_2 = "01_M_EASYONE";
    public static string MAP_3 = "01_B_U";
    public static string MAP_WITH_SLOWMO = "01_C_DOG";
    public static string MAP_BEFORE_SHIELD = "01_F_RING";
    public static string MAP_WITH_SHIELD = "01_G_HARD";
    public static string MAP_BEFORE_MAGNET = "01_D_LONG";
    public static string MAP_WITH_MAGNET = "01_L_STARS";
    public static string MAP_FINISH = "FINISH";

    public static string AD_GATE = "gate";
    public static string AD_SHOP = "shop";
    public static string AD_VIDEO = "video";
    public static string M_POWERUP = "POWERUP";
    public static string M_SOUND_CHANGE = "SOUND";

    public static string MAP_RATE_1 = "01_J_LAKE";
    public static string MAP_RATE_2 = "03_D_TRAP";


 }
