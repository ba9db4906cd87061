/*
 * Reads a local home text file and fetches text or images from a URL by coroutine; the nested
 * types hold home page data and a poll. Fetched text goes to the string overload of Load, and
 * image results are dropped once the request finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class HomeGUI : MonoBehaviour
{
    bool isLoaded = false;
	public Poll poll = new Poll();

	public void Load(string text)
	{}

	public void Load(Texture2D image)
	{}

    public void Load()
    {
        isLoaded = true;
        // The file sits under the data folder, and its contents are read into a local variable
        // only when it exists.
        string filePath = @"" + Application.dataPath + "/Resources/Home/home.txt";
        string pollFile;
        
        if (File.Exists(filePath))
        {
            using(StreamReader file = new StreamReader(filePath))
            {
                pollFile = file.ReadToEnd();
            }
        }
    }

    public void Fetch(FetchType type, string url)
    {
        StartCoroutine(fetch(type, url));
    }

    /// <summary>
    /// Checks the request once a second until it is done, logs any error, and disposes the request
    /// on every path.
    /// </summary>
    IEnumerator fetch(FetchType type, string url)
    {
        WWW request = new WWW(url);
        while (!request.isDone)
        {
            yield return new WaitForSeconds(1.0f);
        }

        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.Log(request.error);
        }
        else
        {
            if (type == FetchType.Image)
            {
                request.Dispose();
                yield break;
            }
            else if (type == FetchType.Text)
            {
                 Load(request.text);
            }
        }
        request.Dispose();
    }
	
	public enum FetchType
	{
		Image,
		Text
	}

    public class HomeJson
    {
        public string weeklyDealText;
        public int weeklyDealIndex;
        public string[] pollImageUrls;
        public string[] pollTextEntries;
    }

    public class Poll
    {
        public string pollText;
        public List<Texture2D> pollImages;
    }
}
