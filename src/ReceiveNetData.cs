/*
 * On Awake, reads the signed-in user from an SDK callback, resets the shared jsonChange.list
 * collections, then posts two signed requests, one for visitor data and one for general game info.
 * Each body carries a timestamp, a 24-character random string, the app id and user id, and an
 * upper-case MD5 signature over those values plus privateKey. _POST sends it and falls back to the
 * last saved copy on failure. WriteData then stores the text AES-encrypted on disk and hands the
 * file path to the jsonChange reader chosen by id.
 */
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ReceiveNetData : MonoBehaviour
{
    public Text m_Text;
    private static string appId = "YOUR_APP_ID";
    private static string privateKey = "YOUR_PRIVATE_KEY";
    private string m_AddPassword;
    private string m_ShitPassword;
    /// <summary>
    /// Captured once in Awake, so every request from this instance signs with the same time,
    /// however late it is sent.
    /// </summary>
    private int timestamp;
    private jsonChange jschange;
    private int chooseId;
    public static string tenp;

    void Awake()
    {
        NorroBexCallback.Instance.javaClass = new AndroidJavaClass("com.cylarix.ytBUIS.YTBusiSdk");
        jschange = GameObject.Find("Main Control").GetComponent<jsonChange>();
        // The timestamp and user id must be set before the requests below build their signatures,
        // and the collections are reset before any reply can be parsed into them.
        timestamp = GetTimeStamp(System.DateTime.Now);
        GetUserInfo();
        jsonChange.list.Seed_Shop = new List<Seed_Shop>();
        jsonChange.list.General = new General();
        jsonChange.list.Level = new List<Level>();
        jsonChange.list.Props = new List<Props>();
        jsonChange.list.robot = new Robot();
        jsonChange.list.TenRobot = new List<Robot>();
        jsonChange.list.Appointment = new List<int>();
        jsonChange.list.AppointmentRed = new List<FruitReward>();
        // Both coroutines run concurrently, so replies may arrive in either order; each reaches
        // its own reader through the id passed here (2 nicknames, 1 general info).
        Client_BaiFang(NetInterface.m_netInterface2, NetInterface.visit, 2);
        Client(NetInterface.m_netInterfaceGeneral, NetInterface.readJsonPath, 1);

    }
    /// <summary>
    /// 获取玩家信息
    /// </summary>
    public void GetUserInfo()
    {
        // 调用SDK方法，获得hashtaable数值
        JsonData m_UserInfo = JsonMapper.ToObject(NorroBexCallback.Instance.getUserInfo());

        // Each key must exist in the SDK's JSON and parse where parsed, or the indexer or Parse
        // throws and Awake stops before any request is sent.
        DataManager.user_info_id = m_UserInfo["user_info_id"].ToString();
        DataManager.TotalGlod = double.Parse(m_UserInfo["gold_amount"].ToString());
        DataManager.TotalRedBag = double.Parse(m_UserInfo["red_package_amount"].ToString());
        DataManager.level = int.Parse(m_UserInfo["user_level"].ToString());
        Debug.Log("获取等级" + DataManager.level);
    }

    public void visit()
    {
        Client_BaiFang(NetInterface.m_netInterface2, NetInterface.visit, 2);
    }
    /// <summary>
    /// Client_Dynamic, Client_BaiFang and Client build identical bodies; only the url, file path
    /// and id passed on differ.
    /// </summary>
    public void Client_Dynamic(string netPath, string readPath, int id)
    {
        JObject jsonMessage = new JObject();
        string _user_info_id = DataManager.user_info_id;
        string _randomstr = getRandomString();
        JObject _jsoncontent = new JObject();
        // Pairs are joined in name order, e.g. app id A and user 7 give app_idAuser_info_id7;
        // decodeHeader then appends random_str, timestamp and privateKey.
        string jsonSort = "app_id" + appId + "user_info_id" + _user_info_id;
        string _sign = decodeHeader(_jsoncontent, jsonSort, _randomstr, timestamp.ToString());
        // Body order is timestamp, _sign, content {app_id, user_info_id}, random_str, as inserted.
        jsonMessage.Add("timestamp", timestamp);
        jsonMessage.Add("_sign", _sign);
        _jsoncontent.Add("app_id", appId);
        _jsoncontent.Add("user_info_id", _user_info_id);
        jsonMessage.Add("content", _jsoncontent);
        jsonMessage.Add("random_str", _randomstr);
        byte[] tempBytes = Encoding.UTF8.GetBytes(jsonMessage.ToString());
        StartCoroutine(_POST(netPath, tempBytes, readPath, id));
    }
    public void Client_BaiFang(string netPath, string readPath, int id)
    {
        JObject jsonMessage = new JObject();
        string _user_info_id = DataManager.user_info_id;
        string _randomstr = getRandomString();
        JObject _jsoncontent = new JObject();
        string jsonSort = "app_id" + appId + "user_info_id" + _user_info_id;
        string _sign = decodeHeader(_jsoncontent, jsonSort, _randomstr, timestamp.ToString());
        jsonMessage.Add("timestamp", timestamp);
        jsonMessage.Add("_sign", _sign);
        _jsoncontent.Add("app_id", appId);
        _jsoncontent.Add("user_info_id", _user_info_id);
        jsonMessage.Add("content", _jsoncontent);
        jsonMessage.Add("random_str", _randomstr);
        byte[] tempBytes = Encoding.UTF8.GetBytes(jsonMessage.ToString());
        StartCoroutine(_POST(netPath, tempBytes, readPath, id));
    }
    public void Client(string netPath, string readPath, int id)
    {
        JObject jsonMessage = new JObject();
        string _randomstr = getRandomString();
        string _user_info_id = DataManager.user_info_id;
        JObject _jsoncontent = new JObject();
        string jsonSort = "app_id" + appId + "user_info_id" + _user_info_id;
        string _sign = decodeHeader(_jsoncontent, jsonSort, _randomstr, timestamp.ToString());
        jsonMessage.Add("timestamp", timestamp);
        jsonMessage.Add("_sign", _sign);
        _jsoncontent.Add("app_id", appId);
        _jsoncontent.Add("user_info_id", _user_info_id);
        jsonMessage.Add("content", _jsoncontent);
        jsonMessage.Add("random_str", _randomstr);
        byte[] tempBytes = Encoding.UTF8.GetBytes(jsonMessage.ToString());
        StartCoroutine(_POST(netPath, tempBytes, readPath, id));
    }

    public static string getRandomString()
    {
        string word = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        StringBuilder wordArray = new StringBuilder();
        byte[] randomBytes = new byte[24];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(randomBytes);
        }

        for (int i = 0; i < 24; i++)
        {
            // Each byte 0 to 255 is reduced modulo 62, e.g. byte 200 gives 200 % 62 = 14, the
            // letter o.
            int index = randomBytes[i] % word.Length;
            wordArray.Append(word[index]);
        }

        return wordArray.ToString();
    }
    private IEnumerator _POST(string url, byte[] postBytes, string readPath, int id)
    {
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(postBytes);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        // Yields until the request completes; the body is read and logged before the error check.
        yield return request.SendWebRequest();
        string _message = request.downloadHandler.text;
        Debug.Log("接收的message：" + _message);
        if (request.error != null)//请求失败时不覆盖，沿用上次保存的数据
            _message = Decrypt(File.ReadAllText(readPath));
        request.Dispose();
        WriteData(_message, readPath, id);
    }
    /// <summary>
    /// 第二次进入后读取本地的文件保存到Data类中
    /// </summary>
    private void WriteData(string message, string readPath, int id)
    {
        // Both branches call CreateText, which creates or truncates, so previous contents are
        // always replaced.
        FileInfo fi = new FileInfo(readPath);
        StreamWriter sw;
        if (!fi.Exists)
        {
            sw = fi.CreateText();
        }
        else
        {
            sw = fi.CreateText();
        }
        // 加密数据
        string m_Encrypt = Encrypt(message);
        sw.WriteLine(m_Encrypt);
        sw.Flush();
        sw.Dispose();
        sw.Close();
        // id picks the parser: 1 general info, 2 nickname list, 3 dynamic nickname list; any other
        // id only saves the file.
        if (id == 1)
        {
            jschange.ReadJson(readPath);
        }
        else if (id == 2)
        {
            jschange.GetnickName(readPath);
        }
        else if (id == 3)
        {
            jschange.GetDynamicnickName(readPath);
        }
    }

    public static string decodeHeader(JObject json, string jsonSort, string random_str, string time)
    {
        // Hash input is jsonSort, then random_str, timestamp and the key. UserMd5 already returns
        // 32 upper-case hex digits, and tenp keeps the last one for other code.
        string _Md5 = "random_str" + random_str + "timestamp" + time + privateKey;
        tenp = UserMd5(jsonSort + _Md5);
        return tenp.ToUpper();
    }
    public void getSortJson(System.Json.JsonObject json)
    {
        List<System.Json.JsonObject> keyValue = new List<System.Json.JsonObject>();
        foreach (string str in json.Keys)
        {
            keyValue.Sort();
        }
        for (int i = 0; i < keyValue.Count; i++)
        {
            Debug.Log(keyValue[i]);
        }
    }

    public static string createRandomCharData(int length)
    {
        StringBuilder str = new StringBuilder();
        System.Random ran = new System.Random();
        System.Random i = new System.Random();
        int data = 0;
        for (int j = 0; j < length; j++)
        {
            switch (ran.Next(3))
            {
                case 0:
                    data = i.Next(10);       //随机生成0-9的数字
                    str.Append(data);
                    break;
                case 1:
                    // Each character first picks digit, upper or lower case with equal odds, then
                    // a value in that group, e.g. group 1 with draw 2 gives 65 + 2 = 67, the
                    // letter C.
                    data = i.Next(26) + 65;   //随机生成的大写字母
                    str.Append((char)data);
                    break;
                case 2:
                    data = i.Next(26) + 97;   //随机生成小写字母
                    str.Append((char)data);
                    break;
            }
        }
        return str.ToString();
    }

    private int GetTimeStamp(DateTime dt)
    {
        // Seconds from the fixed epoch below, read as local wall-clock time; ToInt32 rounds and
        // throws past int range.
        DateTime dateStart = new DateTime(1970, 1, 1, 8, 0, 0);
        return Convert.ToInt32((dt - dateStart).TotalSeconds);
    }

    private DateTime GetDateTime(int timeStamp)
    {
        System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = ((long)timeStamp * 10000000);
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
    private DateTime GetDateTime(string timeStamp)
    {
        System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Seven appended zeros turn seconds into 100-ns ticks: 60 becomes 600000000.
        long lTime = long.Parse(timeStamp + "0000000");
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        dtStart.Add(toNow);
        return dtStart.Add(toNow);
    }
    /// 流转换成文件
    public static void StreamToFile(Stream stream, string fileName)
    {
        // 把 Stream 转换成 byte[] 
        byte[] bytes = new byte[stream.Length];
        // Reads Length bytes from the current position in one Read call, then rewinds to 0; Length
        // and Seek need a seekable stream.
        stream.Read(bytes, 0, bytes.Length);
        // 设置当前流的位置为流的开始 
        stream.Seek(0, SeekOrigin.Begin);

        // 把 byte[] 写入文件 
        FileStream fs = new FileStream(fileName, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        bw.Close();
        fs.Close();
    }
    public static string Encrypt(string toE)
    {
        // Rijndael with its default 128-bit block in ECB mode with PKCS7 padding; the key bytes
        // must number 16, 24 or 32. A 5-byte message pads to one 16-byte block, which is 24 Base64
        // characters.
        byte[] _key = Encoding.UTF8.GetBytes(privateKey);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = _key;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform ict = rDel.CreateEncryptor();
        byte[] inputByteArray = Encoding.UTF8.GetBytes(toE);
        byte[] returnByteArray = ict.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return Convert.ToBase64String(returnByteArray, 0, returnByteArray.Length);
    }
    //解密
    public static string Decrypt(string toD)
    {
        byte[] _key = Encoding.UTF8.GetBytes(privateKey);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = _key;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform ict = rDel.CreateDecryptor();
        // Input must be Base64 of ciphertext made with the same key, or FromBase64String or the
        // padding check throws.
        byte[] inputByteArray = Convert.FromBase64String(toD);
        byte[] returnByteArray = ict.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
        return Encoding.UTF8.GetString(returnByteArray);
    }
    /// <summary>
    /// MD5 16位加密
    /// </summary>    
    public static string GetMd5Str1(string ConvertString)
    {
        // Takes 8 of the 16 digest bytes starting at byte 4, giving 16 upper-case hex digits once
        // the dashes are removed.
        string t2 = BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(ConvertString)), 4, 8);
        t2 = t2.Replace("-", "");
        return t2;
    }

    /// <summary>  
    /// 默认32 位MD5加密  
    /// </summary>  
    private static string UserMd5(string str)
    {
        StringBuilder pwd = new StringBuilder();
        MD5 md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
                                                            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] s = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
        for (int i = 0; i < s.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            pwd.Append(s[i].ToString("X2"));
        }
        return pwd.ToString();
    }
}
