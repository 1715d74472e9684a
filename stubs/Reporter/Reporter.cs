// Stand-in for Unity Logs Viewer's Reporter: it keeps the messages logged through Debug.Log, and
// OnGUIDraw writes those not yet drawn to standard output instead of its window.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    List<string> messages = new List<string>();
    int drawn;

    void Awake()
    {
        Debug.logged += messages.Add;
    }

    public void OnGUIDraw()
    {
        for (; drawn < messages.Count; drawn++)
        {
            Console.WriteLine("[Reporter] " + messages[drawn]);
        }
    }
}
