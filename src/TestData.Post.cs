/*
 * Sends the contents of a JSON file as the raw body of a POST and hands the response text to an
 * optional callback. Post only starts the coroutine; the callback runs later, after the request
 * has finished.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public partial class TestData
{
    /// <summary>
    /// 把 path 处的 JSON 文件 POST 到 url，打印返回，返回内容交给 callback
    /// </summary>
    public void Post(string url, string path, Action<string> callback)
    {
        StartCoroutine(IPost(url, path, callback));
    }

    IEnumerator IPost(string url, string path, Action<string> callback)
    {
        // The whole file is read into memory before the request is built.
        byte[] postBytes = StreamToBytes(FileToStream(path));
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(postBytes);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        Debug.Log("TestData 返回：" + request.downloadHandler.text);
        if (callback != null)
        {
            callback(request.downloadHandler.text);
        }
    }
}
