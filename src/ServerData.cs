/*
 * Fields for game and platform ids and names, a global status, a version string and a string-keyed
 * PlatData dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerData : MonoBehaviour
{
    public string gameid;
    public string gamename;
    public string platid;
    public string platname;

    //全局开关
    public string status;

    public Dictionary<string, PlatData> data;

    public string Versionnumber;

    void Start()
    {

    }

    void Update()
    {

    }
}
