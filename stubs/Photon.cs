// Stand-in for Photon PUN, a game's server that is not rebuilt: this client plays alone in a room,
// joined as PHOTON_ROLE says ("master" or "client"; unset, offline).
using System;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
    static readonly string role = Environment.GetEnvironmentVariable("PHOTON_ROLE");
    public static bool connected = role == "master" || role == "client";
    public static bool isMasterClient = role == "master";

    // Leaves the room, then tells every script, as PUN does.
    public static void Disconnect()
    {
        connected = isMasterClient = false;
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            PlayerLoop.Call(behaviour, "OnDisconnectedFromPhoton");
    }
}

public enum PhotonTargets { All, AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : Behaviour
{
    public static PhotonView Get(Component component) => component.GetComponent<PhotonView>();

    // With no other player in the room, every target is this client: the RPC runs on this view's object.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod(methodName);
            if (method != null && method.IsDefined(typeof(PunRPC)))
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
        }
    }
}
