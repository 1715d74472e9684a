// Stand-in for Android Native's AndroidMessage: the native dialog's title and message are
// written to the log instead.
using UnityEngine;

public class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log(title);
        Debug.Log(message);
    }
}
