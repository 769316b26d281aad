/*
 * Captures Unity log messages into a static queue capped at maxLines and rebuilds one display
 * string from it on every message. A coroutine copies that string into a UI Text every 0.3
 * seconds. The callback is registered in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MyLog : MonoBehaviour
{
	private static  string  		    myLog;
	private 		 Vector2            scrollPos;

	public			Text 				textft;

	private static  System.Collections.Queue myLogQueue = new System.Collections.Queue();
	
	
	public bool     includeWarnings = false;
	
	public string   output = string.Empty;
	public string   stack = string.Empty;
	private bool    hidden = true;
	public int      maxLines = 30;

	void OnEnable() 
	{
		Application.RegisterLogCallback(new Application.LogCallback(HandleLog));

        hide(false);
	}
	void Start()
	{
		StartCoroutine("SetText");
	}
	
    IEnumerator SetText()
	{
        while(true)
		{
			yield return new WaitForSeconds(0.3f);

            textft.text = myLog;
		}
	}

	void OnDisable() 
	{
		Application.RegisterLogCallback(null);
	}
	
	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (type == LogType.Warning && !includeWarnings)
			return;
		output = logString;
		stack = stackTrace;
		// An exception adds a second queue entry holding its stack trace, and both entries count
		// toward maxLines.
		string newString = "\n [" + type + "] : " + output;
		
		myLogQueue.Enqueue(newString);
		if (type == LogType.Exception)
		{
			newString = "\n" + stackTrace;
			myLogQueue.Enqueue(newString);
		}
		// Drops the oldest entries first, so only the newest maxLines entries are shown.
		while (myLogQueue.Count > maxLines)
		{
			myLogQueue.Dequeue();
		}
		myLog = string.Empty;
		foreach (string mylog in myLogQueue)
		{
			myLog += TruncateAtWord(mylog, 50) + "\n";
		}
	}

    /// <summary>
    /// Input that is null or shorter than length is returned unchanged. Otherwise the text is cut
    /// at the last space at or before index length, or at length characters if no space is found
    /// past the start. Example: "abc def ghi" with length 5 gives "abc...".
    /// </summary>
    public static string TruncateAtWord(string input, int length)
    {
        if (input == null || input.Length < length)
            return input;
        int iNextSpace = input.LastIndexOf(" ", length);
        return string.Format("{0}...", input.Substring(0, (iNextSpace > 0) ? iNextSpace : length).Trim());
    }

	public void hide(bool shouldHide)
	{
		hidden = shouldHide;
	}
}
