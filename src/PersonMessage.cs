/*
 * Fetches text from a URL with the legacy WWW class inside a coroutine and shows it in the
 * UserLevel Text. GetImage starts the request.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class PersonMessage : MonoBehaviour {
    public Text UserLevel;
    string url = "https://jsonplaceholder.typicode.com/todos/1";
    // Use this for initialization
    void Start() {
       
    }
    public void GetImage(string path)
    {
        StartCoroutine(IGetImage(path));
    }
    /// <summary>
    /// A null path yields one frame and then ends. Otherwise it waits for the download, logs any
    /// error, and on success writes the response body into UserLevel.
    /// </summary>
    IEnumerator IGetImage(string path)
    {
        if (path == null)
        {
            yield return null;
        }
        else
        {
            WWW www = new WWW(path);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            else if (www.isDone)
            {
                UserLevel.text = www.text;                
            }
        }
    }
    // Update is called once per frame
    void Update() {
    }

}
