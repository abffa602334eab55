/*
 * Serializable data for submitting a player, and for the server's ok, existed and message reply.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class SubmitPlayerRequest
{
    public string steamId;
    public string name;
    public int language;
}
[Serializable]
public class SubmitPlayerResponse
{
    public bool ok;
    public bool existed;
    public string message;
}
