/*
 * Posts a form to a URL held in a field and logs a request error, and declares two small data
 * classes with get/set properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;

public class LoadData : MonoBehaviour
{
    string path;
     void Start()
    {
    }
    /// <summary>
    /// Fetches path with WWW, then posts a form with one key field to the same path. It logs only
    /// the WWW error and disposes both requests.
    /// </summary>
    IEnumerator getData()
    {
        var www = new WWW(path);
        WWWForm form= new WWWForm();
        form.AddField("key","value");
        yield return www;
     
            var www1 = UnityWebRequest.Post(path, form); 
          
        yield return www1.SendWebRequest();
    
        if (www.error!=null)
        {
           
            Debug.Log(www.error);

        }
        www.Dispose();
        www1.Dispose();
    }


    
    void Update()
    {
        
    }
}
//自己建好的 
public class Data11
{
    public int id { get; set; }
    public string name { get; set; }
}

public class Root2
{
    public string status { get; set; }
    public string message { get; set; }
    public Data data { get; set; }
}
