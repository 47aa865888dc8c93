/*
 * Declares Root1, a plain property bag, and a component whose Start calls Post with a general-info
 * endpoint built from GAME_SERVER or a fallback and a form file path under the project's data
 * folder. The remaining helpers convert between streams, byte arrays and files.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.IO;
using UnityEngine.Networking;

public class Root1
{
    public int task_id { get; set; }
    public string date { get; set; }
    public string weather { get; set; }
    public string description { get; set; }
    public List<int> photos { get; set; }
    public string is_delay { get; set; }
    public string delay_type { get; set; }
    public string delay_reason { get; set; }
    public string delay_solution { get; set; }
}

public partial class TestData : MonoBehaviour
{
    string formPath;
    public void Awake()
    {
        formPath = Application.dataPath +"/json/form.json";

    }
    // Start is called before the first frame update
    public void Start()
    {
        // Relies on Awake having set formPath first; generalPath comes from its field initializer
        // before either runs.
        Post(generalPath, formPath, null);
    }
    #region IO流和文件互相转换

    /// 流转换成字节
    public static byte[] StreamToBytes(Stream stream)
    {
        // Reads Length bytes from the current position in one call, then rewinds to 0; a seekable
        // stream is required for Length and Seek.
        byte[] bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        // 设置当前流的位置为流的开始 
        stream.Seek(0, SeekOrigin.Begin);
        return bytes;
    }

    /// 字节转换成流
    public static Stream BytesToStream(byte[] bytes)
    {
        Stream stream = new MemoryStream(bytes);
        return stream;
    }

    /// 流转换成文件
    public static void StreamToFile(Stream stream, string fileName)
    {
        // 把 Stream 转换成 byte[] 
        byte[] bytes = new byte[stream.Length];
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

    /// 文件转换成流
    public static Stream FileToStream(string fileName)
    {
        // 打开文件 
        FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        // 读取文件的 byte[] 
        byte[] bytes = new byte[fileStream.Length];
        // The file is read fully into memory and closed, so the returned MemoryStream does not
        // hold the file open.
        fileStream.Read(bytes, 0, bytes.Length);
        fileStream.Close();
        // 把 byte[] 转换成 Stream 
        Stream stream = new MemoryStream(bytes);
        return stream;
    }

    #endregion
    private string generalPath = (System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://192.168.240.4:9096") + "/game_one/info";
}
