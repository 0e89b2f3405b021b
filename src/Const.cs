/*
 * Shared constants and mutable static switches for the native ad bridge. It holds the numeric
 * command codes exchanged with the Android layer, the reply flag key and values, and the ids
 * posted to the config server. It also holds the static flags that AdsManagerInfo sets from the
 * server reply and reads when deciding whether to show ads.
 */
using UnityEngine;

public class Const : MonoBehaviour
{
    # region native jsport
    public const int NATIVE_CMD_INIT = 1;
    public const int NATIVE_CMD_INIT_AD = 2;
    public const int NATIVE_CMD_HIDE_COVER = 3;
    public const int NATIVE_CMD_VIBRATE = 4;
    public const int NATIVE_CMD_SHOW_MORE = 5;

    //展示视频
    public const int CMD_SHOW_VIEDO = 6;
    //展示视频失败了
    public const int CMD_SHOW_VIEDO_FAIL = -6;

    //插屏广告
    public const int CMD_SHOW_INTERSTITIAL = 7;

    //关闭视频广告
    public const int CMD_CLOSE_VIEDO = 8;
    //关闭插屏广告
    public const int CMD_CLOSE_INTERSTITIAL = 9;

    //展示banner
    public const int CMD_SHOW_BANNER = 10;
    //隐藏banner
    public const int CMD_HIDE_BANNER = 11;

    //支付
    public const int CMD_SHOW_PAY = 12;


    //返回数据
    public const string FLAG = "flag";
    /// <summary>
    /// Compared as strings against the flag field of native replies; any value other than "1"
    /// counts as not successful.
    /// </summary>
    public const string FLAG_TRUE = "1";
    public const string FLAG_FALSE = "0";
    # endregion

    //game =========
    public const int GAME_ID = 1111;
    public const int PLAT_ID = 104;
    public const int VERSION_CODE = 1100;
    public const string SERVER_URL = "https://game.server.example/s/SwitchingState.aspx";

    public static bool adShow;

    public static bool permanent_banner = false;
    public static bool inference_status = false;
    public static bool little_native_ad = false;
    public static bool box_status = false;

    public static bool table_screen = false;
    public static int interstitialRate;
    /// <summary>
    /// Percent threshold for the 0 to 99 roll, 50 until a server reply overwrites it.
    /// </summary>
    public static int table_screen_rate = 50;

    public static int notchHeight = 0;

    public static bool forceToExit = false;

    public static bool excludeForce = true;

    public static bool autoVedio = false;

}
