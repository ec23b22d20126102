/*
 * Sends player registration, score uploads and highscore queries to a score server as base64 JSON
 * in a single form field. Each public request method builds a single-quoted JSON string holding
 * the version, its data and an uppercase hex SHA1 of those same values joined together. It encodes
 * that with jsonToBase64 and starts postRequest with postBase plus an entry of postUrls.
 * Successful uploads go to UploadComplete, which raises d_OnUploadComplete. Queries go to
 * DownloadComplete, which hands the parsed JSON to processorJSON before raising
 * d_OnDownloadComplete. Awake picks version from the platform, so it must run before any request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using SimpleJSON;


public class PostRequests : MonoBehaviour
{
    static PostRequests _instance;
    static UnityEngine.Object _lock = new UnityEngine.Object();
    public JSONprocessor processorJSON;
    private string Id;
    [SerializeField]
    private string version;
    public string postBase = "http://scores.example/dev/game/";
    /// <summary>
    /// Index order matters: registerUser uses 0, getHighscore 1, uploadScore 2 and
    /// getHighscoreByScore 3.
    /// </summary>
    public string[] postUrls = new string[] { "userlogin.php", "getHighscore.php", "uploadscore.php", "getHighscoreByScore.php" };

    //Delegates
    public delegate void OnUploadCompleteDelegate();
    public event OnUploadCompleteDelegate d_OnUploadComplete;
    public delegate void OnDownloadCompleteDelegate();
    public event OnDownloadCompleteDelegate d_OnDownloadComplete;

    public static PostRequests Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("[Singleton]PostRequests");
                    _instance = go.AddComponent<PostRequests>();
                }
                return _instance;
            }
        }
    }

    void Awake()
    {
        // Assigning _instance here makes a PostRequests placed in the scene the one Instance
        // returns, replacing any the getter created earlier; on platforms other than Cardboard and
        // Oculus Go the serialized version is kept.
        _instance = this;
        if (Config.Platform == Config.PLATFORM.CARDBOARD)
        {
            version = "facebook";
        }
        else if (Config.Platform == Config.PLATFORM.OCULUS_GO)
        {
            version = "oculus";
        }
    }

    public void registerUser(string id, string _name, string _imageUrl = "")
    {
        Debug.Log("Trying to register:" + id + " " + _name);
        this.Id = id;

        // The name and image URL go through jsonEscape, but the hash input is the raw values
        // joined together, so version oculus, id 42, name Ann and no image give oculus42Ann.
        string JSONString = "{'version': '" + version + "', 'social_id': '" + id + "', 'name': '" + jsonEscape(_name) + "', 'image_url': '" + jsonEscape(_imageUrl) + "',";
        JSONString += "'sha1_key':'" + getHashString(this.version + id + _name + _imageUrl) + "'}";

        Debug.Log("JSON string to upload is" + JSONString);

        JSONString = jsonToBase64(JSONString);
        StartCoroutine(postRequest(postBase + postUrls[0], JSONString, UploadComplete));
    }

    public void uploadScore(string id, int score)
    {
        string JSONString = "{'version': '" + version + "', 'social_id': '" + id + "', 'score': " + score + ",";
        // Score is appended as an int, so version oculus, id 42 and score 150 hash the string
        // oculus42150.
        JSONString += "'sha1_key':'" + getHashString(this.version + id + score) + "'}";
        JSONString = jsonToBase64(JSONString);
        StartCoroutine(postRequest(postBase + postUrls[2], JSONString, UploadComplete));
    }

    public void getHighscore(string id)
    {
        if (id == null)
        {
            Debug.Log("Could not request scores. facebook ID is null");
        }

        string JSONString = "{'version': '" + version + "', 'social_id': '" + id + "',";
        JSONString += "'sha1_key':'" + getHashString(this.version + id) + "'}";
        JSONString = jsonToBase64(JSONString);
        StartCoroutine(postRequest(postBase + postUrls[1], JSONString, DownloadComplete));
    }

    public void getHighscoreByScore(int _score)
    {
        Debug.Log("REQUESTING THOSE FREAGGIN SCORES");
        if (_score == 0)
        {
            Debug.Log("Could not request scores. ID is empty.");
        }
        Debug.Log(_score);

        // Here the score is written quoted as a string, unlike in uploadScore.
        string JSONString = "{'version': '" + version + "', 'score': '" + _score + "',";
        JSONString += "'sha1_key':'" + getHashString(this.version + _score) + "'}";
        JSONString = jsonToBase64(JSONString);
        StartCoroutine(postRequest(postBase + postUrls[3], JSONString, DownloadComplete));
    }

    public string jsonToBase64(string json)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
        return Convert.ToBase64String(bytes); //we have to keep the urlsafe regex in mind
    }

    // A quote or backslash in a value is escaped, so it stays inside its quoted field.
    string jsonEscape(string text)
    {
        return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
    }

    public byte[] getHashCode(string data)
    {
        HashAlgorithm alg = SHA1.Create();
        return alg.ComputeHash(System.Text.Encoding.Default.GetBytes(data));
    }

    public string getHashString(string data)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // SHA1 yields 20 bytes, each written as two uppercase hex digits, so the key is always 40
        // characters; a byte of 10 becomes 0A.
        foreach (byte b in getHashCode(data))
        {
            sb.Append(b.ToString("X2"));
        }
        Debug.Log(sb.ToString());
        return sb.ToString();
    }

    IEnumerator wait()
    {
        Debug.Log("Player ID is: " + Id);
        Debug.Log("waiting...");
        yield return new WaitForSeconds(2); //we have to have this to give the PHP some time to proccess
        Debug.Log("Trying to get highscores");
    }

    void UploadComplete(WWW w)
    {
        if (d_OnUploadComplete != null) { d_OnUploadComplete(); }
    }

    void DownloadComplete(WWW w)
    {
        JSONNode parsed = JSON.Parse(w.text);
        Debug.Log(parsed);
        processorJSON.processJSONarray(parsed);

        if (d_OnDownloadComplete != null) { d_OnDownloadComplete(); }
    }

    /// <summary>
    /// Sends field under the form key postfield; the callback runs only when the request finishes
    /// without an error, otherwise the error is logged and no completion event is raised.
    /// </summary>
    IEnumerator postRequest(string url, string field, Action<WWW> callback)
    {
        WWWForm form = new WWWForm();

        form.AddField("postfield", field);
        WWW w = new WWW(url, form);
        yield return w;
        if (w.error == null)
        {
            callback(w);
        }
        else
        {
            Debug.LogError(w.error);
        }
    }
}
