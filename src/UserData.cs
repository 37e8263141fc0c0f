using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The shapes a game profile is deserialized into; members are properties that Newtonsoft.Json
/// fills.
/// </summary>
public class UserData : MonoBehaviour
{
    [Serializable]
    public class Friend
    {
        public string Name {get;set;}
        public int Icon {get;set;}
        public bool Approved {get;set;}
        public bool Applicator {get;set;}
    }
    [Serializable]
    public class Data
    {
        public int ID {get;set;}
        public string DeviceID {get;set;}
        public string UserName {get;set;}
        public string Token {get;set;}
        public int Coin {get;set;}
        public int PLevel {get;set;}
        public List<Friend> Friends {get;set;}
    }
    [Serializable]
    public class RootObject
    {
        public Data Data {get;set;}
    }
}
