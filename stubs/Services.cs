// Stand-in for the ad and analytics wrappers. They only log and keep what they were asked; an ad
// never pays out.
using System.Collections.Generic;
using UnityEngine;

public class GBNHZshow
{
    static GBNHZshow instance;
    public static GBNHZshow Instance { get { return instance ?? (instance = new GBNHZshow()); } }
    public readonly List<string> shown = new List<string>();

    public void Show(string placement)
    {
        shown.Add(placement);
        Debug.Log("Ad asked: " + placement);
    }
}

public class GBNFlurry
{
    static GBNFlurry instance;
    public static GBNFlurry Instance { get { return instance ?? (instance = new GBNFlurry()); } }
    public readonly List<string> events = new List<string>();

    public void pSetEventStr(string name) { Log(name); }
    public void pSetEventNameKeyVal(string name, string key, string value) { Log(name + ": " + key + ", " + value); }

    void Log(string line)
    {
        events.Add(line);
        Debug.Log("Analytics: " + line);
    }
}
