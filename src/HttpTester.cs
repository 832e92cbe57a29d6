/*
 * MonoBehaviour that, on Start, posts a form with one binary field to a fixed address in a
 * coroutine and logs the response text or error, keeping the outcome in test. Update adds up
 * elapsed time so the log shows how long after start the reply arrived.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class HttpTester : MonoBehaviour
{
    private float timer;
    string test = string.Empty;

    void Start()
    {
        DebugLog.Log("start");
        StartCoroutine(startWWW());
    }

    void OnDestroy()
    {
        // Ends the request coroutine if the reply has not arrived yet.
        StopAllCoroutines();
    }

    IEnumerator startWWW()
    {
        test = "try";
        DebugLog.Log("try");

        WWWForm form = new WWWForm();
        form.AddBinaryData("test", Encoding.UTF8.GetBytes("@@'quick brown fox jumps over the lazy dog!"));

        WWW httpwww = new WWW("http://192.168.1.121:8080/test", form);
        // Yielding the WWW suspends the coroutine until the request completes, with or without
        // error.
        yield return httpwww;
        DebugLog.Log("result at time:" + timer);
        if (httpwww.error != null)
        {
            DebugLog.Log("error: " + httpwww.error);
            test = "error: " + httpwww.error;
        }
        else
        {
            DebugLog.Log("success");
            DebugLog.Log(httpwww.text);
            test = "sucdess: " + httpwww.text;
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
    }
}
