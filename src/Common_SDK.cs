/*
 * Defines shared constants for SDK messages: integer action codes, string key names for message
 * fields, and YES/NO flag strings. The class has no methods, so it only holds these values for
 * other code to use.
 */
using UnityEngine;

public class Common_SDK : MonoBehaviour
{
    /// <summary>
    /// Action codes run consecutively from 1000: init, then the login, register and purchase
    /// requests.
    /// </summary>
    public static int ACTION_SDK_INIT = 1000;
    public static int ACTION_SDKRANGERS_LOGIN = 1001;
    public static int ACTION_SDKRANGERS_REGISTER = 1002;
    public static int ACTION_SDKRANGERS_PURCHASE = 1003;

    public static string KEY_ACTION = "action";
    public static string KEY_APPID = "appID";
    public static string KEY_APPNAME = "appName";
    public static string KEY_CHANNEL = "channel";
    public static string KEY_SHOW_DEBUGLOG = "showDebugLog";
    public static string KEY_LOG_NEEDENCRYPT = "logNeedEncrypt";
    public static string KEY_MODE_ENABLE = "gameModeEnable";

    /// <summary>
    /// These keys name fields of a result or purchase: the success flag, content details, payment
    /// channel, currency and amount.
    /// </summary>
    public static string KEY_ISSUCCESS = "isSuccess";
    public static string KEY_CONTENTTYPE = "contentType";
    public static string KEY_CONTENTNAME = "contentName";
    public static string KEY_CONTENTID = "contentID";
    public static string KEY_CONTENTNUMBER = "contentNumber";
    public static string KEY_PAYMENTCHANNEL = "paymentChannel";
    public static string KEY_CURRENCY = "currency";
    public static string KEY_CURRENCYAMOUNT = "currencyAmount";

    public static string YES = "YES";
    public static string NO = "NO";
}
