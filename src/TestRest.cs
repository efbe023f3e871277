/*
 * Sends a single fixed spin request when the object starts and logs the HTTP status of the reply.
 * Start passes the JSON body to the Post coroutine. Post uploads it with a JSON content type and
 * an authorizationToken header, waits for the response and then disposes the request.
 */
using UnityEngine;
using System.Collections;

public class TestRest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		 string result = "{ \"userId\":\"tester\", \"gameId\":\"201\", \"bets\":\"[0,1,2,3,4,5,6,7,8,9,10]\", \"lineValue\":\"50\" }";
        var encoding = new System.Text.UTF8Encoding();
        byte[] rawData = encoding.GetBytes(result);
		     StartCoroutine (
            Post(
                "https://api.example/dev/201",
                result));
	}

   private IEnumerator Post(string url, string bodyJsonString)
    {
        var request = new UnityEngine.Experimental.Networking.UnityWebRequest(url, "POST");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(bodyJsonString);
        request.uploadHandler = (UnityEngine.Experimental.Networking.UploadHandler)new UnityEngine.Experimental.Networking.UploadHandlerRaw(bodyRaw);
        request.downloadHandler = (UnityEngine.Experimental.Networking.DownloadHandler)new UnityEngine.Experimental.Networking.DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        request.SetRequestHeader("authorizationToken", "YOUR_AUTHORIZATION_TOKEN");

        // Suspends the coroutine until the request completes, so responseCode is read only after
        // the reply arrives.
        yield return request.Send();

        Debug.Log("Status Code: " + request.responseCode);
        request.Dispose();
    }
	
    // Update is called once per frame
	void Update () {
	}
}
