/*
 * Holds the static server endpoints and local file paths the rest of the game reads. Endpoints are
 * built from a base URL taken from the GAME_SERVER environment variable, with a built-in fallback.
 * Awake rebuilds them, resets the texture folders, creates four empty JSON files in
 * persistentDataPath if absent and stores their full paths, so the path fields stay null until it
 * runs.
 */
using UnityEngine;

/// <summary>
/// 用于保存本地的JSON文件
/// </summary>
public class NetInterface : MonoBehaviour
{
    /// <summary>
    /// 都市端存储的JSON文件
    /// </summary>
    public static string readJsonPath;
    /// <summary>
    /// 本地的各个Level的数据
    /// </summary>
    public static string recorddata;
    public static string netrecorddata;
    public static string visit;
    public static string dynamic;
    public static string moneyPath = "Texture/moneyPic";
    public static string seedPath = "Texture/Apple1";
    public static string props = "Texture/Props";
    public static string fruits = "Texture/GuoShi";
    public static string seed = "Texture/seed";
    void Awake()
    {
        m_netInterfaceGeneral = PInterface + "/game_one/info";
        m_netInterface1 = PInterface + "/game_one/user/dynamic";
        m_netInterface2 = PInterface + "/game_one/user/visit";
        m_netInterface3 = "";
        m_netInterface4 = "";
        m_netInterface5 = "";
        m_netInterface6 = "";
        moneyPath = "Texture/moneyPic";
        seedPath = "Texture/Apple1";
        props = "Texture/Props";
        fruits = "Texture/GuoShi";
        seed = "Texture/seed";
        // CreateText makes an empty file and Close releases the handle at once, so later reads
        // find the file present before anything is written.
        if (!System.IO.File.Exists(Application.persistentDataPath + "/downjson.json"))
        {
            System.IO.File.CreateText(Application.persistentDataPath + "/downjson.json").Close();
        }
        if (!System.IO.File.Exists(Application.persistentDataPath + "/netrecorddata.json"))
        {
            System.IO.File.CreateText(Application.persistentDataPath + "/netrecorddata.json").Close();
        }
        if (!System.IO.File.Exists(Application.persistentDataPath + "/recorddata.json"))
        {
            System.IO.File.CreateText(Application.persistentDataPath + "/recorddata.json").Close();
        }
        if (!System.IO.File.Exists(Application.persistentDataPath + "/Nickname.json"))
        {
            System.IO.File.CreateText(Application.persistentDataPath + "/Nickname.json").Close();
        }
        readJsonPath = Application.persistentDataPath + "/downjson.json";
        recorddata = Application.persistentDataPath + "/recorddata.json";
        netrecorddata = Application.persistentDataPath + "/netrecorddata.json";
        // These two names differ from the files created above; nothing here creates them.
        visit = Application.persistentDataPath + "/RobotNickname.json";
        dynamic = Application.persistentDataPath + "/RobotDynamicNickname.json";
    }
    /// <summary>
    /// Static initializers run before Awake, so the endpoint fields below already hold full URLs
    /// before Awake rebuilds them from the same base.
    /// </summary>
    private static string PInterface = System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://203.0.113.10:9200";
    public static string m_netInterfaceGeneral = PInterface + "/game_one/info";
    public static string m_netInterface1 = PInterface + "/game_one/user/dynamic";
    public static string m_netInterface2 = PInterface + "/game_one/user/visit";
    /// <summary>
    /// No value until Awake sets them to empty strings.
    /// </summary>
    public static string m_netInterface3;
    public static string m_netInterface4;
    public static string m_netInterface5;
    public static string m_netInterface6;
}
