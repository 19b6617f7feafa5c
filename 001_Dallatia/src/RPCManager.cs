/*
 * Relays a named method call, with at most one float, int, string or bool argument, to a scene
 * object found by name on chosen clients. Each AddRPC overload sends a Photon RPC to one of the
 * CallMethod handlers below. The handler looks the object up with GameObject.Find and delivers the
 * call by SendMessage without requiring a receiver. Without a connection, overloads that take
 * PhotonTargets deliver locally only when the target set is All, and overloads that take a single
 * PhotonPlayer do nothing. Callers reach it through the static RPCS field, so it must have run
 * Awake and carry a PhotonView that matches on every client.
 */
using UnityEngine;

public class RPCManager : Photon.MonoBehaviour {

    /// <summary>
    /// Assigned in Awake. With several instances the last one to wake is kept, and calls made
    /// before any Awake find it null.
    /// </summary>
    public static RPCManager RPCS;

    void Awake()
    {
        RPCS = this;
    }

    /// <summary>
    /// Call a method of a object
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="targets">The players who will call this methods</param>
    /// <param name="Method">The method what will be called</param>
    public void AddRPC(string TargetName, PhotonTargets targets, string Method)
    {
        // Offline, only PhotonTargets.All reaches the local object; Others, MasterClient and
        // AllViaServer are all dropped. This path does not check Find's result, unlike the RPC
        // handlers, so a missing object throws.
        if(!PhotonNetwork.connected)
        {
            if(targets == PhotonTargets.All)
                GameObject.Find(TargetName).SendMessage(Method, SendMessageOptions.DontRequireReceiver);
            return;
        }
        // The handler name must match a [PunRPC] method below. The object name and method travel
        // as strings and are resolved on each receiving client.
        photonView.RPC("CallMethod", targets, TargetName, Method);
    }

    /// <summary>
    /// Call a method of a object
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="target">The player what will call this method</param>
    /// <param name="Method">The method what will be called</param>
    public void AddRPC(string TargetName, PhotonPlayer target, string Method)
    {
        // Offline, the single-player overloads never run the call, even when the target is the
        // local player.
        if (!PhotonNetwork.connected)
        {
            return;
        }
        photonView.RPC("CallMethod", target, TargetName, Method);
    }

    /// <summary>
    /// Call a method of a object with a float parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="targets">The players who will call this methods</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonTargets targets, string Method, float value)
    {
        // Same routing with a float argument, delivered through CallMethodFloat so the receiver
        // gets the value as a float.
        if (!PhotonNetwork.connected)
        {
            if (targets == PhotonTargets.All)
                GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
            return;
        }
        photonView.RPC("CallMethodFloat", targets, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a float parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="target">The player what will call this method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonPlayer target, string Method, float value)
    {
        if (!PhotonNetwork.connected)
        {
            return;
        }
        photonView.RPC("CallMethodFloat", target, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a int parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="targets">The players who will call this methods</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonTargets targets, string Method, int value)
    {
        // Int variant; ProtectEventBase uses it to send spawner indices for EnableSpawn and
        // DisableSpawn.
        if (!PhotonNetwork.connected)
        {
            if (targets == PhotonTargets.All)
                GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
            return;
        }
        photonView.RPC("CallMethodInt", targets, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a int parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="target">The player what will call this method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonPlayer target, string Method, int value)
    {
        if (!PhotonNetwork.connected)
        {
            return;
        }
        photonView.RPC("CallMethodInt", target, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a string parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="targets">The players who will call this methods</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonTargets targets, string Method, string value)
    {
        // String variant; ProtectEventBase sends countdown text through it, including an empty
        // string to clear it.
        if (!PhotonNetwork.connected)
        {
            if (targets == PhotonTargets.All)
                GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
            return;
        }
        photonView.RPC("CallMethodString", targets, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a string parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="target">The player what will call this method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonPlayer target, string Method, string value)
    {
        if (!PhotonNetwork.connected)
        {
            return;
        }
        photonView.RPC("CallMethodString", target, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a bool parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="targets">The players who will call this methods</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonTargets targets, string Method, bool value)
    {
        // Bool variant, following the same offline rule as the other PhotonTargets overloads.
        if (!PhotonNetwork.connected)
        {
            if (targets == PhotonTargets.All)
                GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
            return;
        }
        photonView.RPC("CallMethodBool", targets, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method of a object with a bool parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="target">The player what will call this method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    public void AddRPC(string TargetName, PhotonPlayer target, string Method, bool value)
    {
        if (!PhotonNetwork.connected)
        {
            return;
        }
        photonView.RPC("CallMethodBool", target, TargetName, Method, value);
    }

    /// <summary>
    /// Call a method on a target object
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="Method">The method what will be called</param>
    [PunRPC]
    void CallMethod(string TargetName, string Method)
    {
        // GameObject.Find returns only active objects, so a call aimed at an inactive or missing
        // object is dropped silently. When names are duplicated, only one object receives the
        // call.
        if (GameObject.Find(TargetName))
        {
            GameObject.Find(TargetName).SendMessage(Method, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Call a method of a object with a float parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    [PunRPC]
    void CallMethodFloat(string TargetName, string Method, float value)
    {
        if (GameObject.Find(TargetName))
        {
            GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Call a method of a object with a int parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    [PunRPC]
    void CallMethodInt(string TargetName, string Method, int value)
    {
        if (GameObject.Find(TargetName))
        {
            GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Call a method of a object with a string parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    [PunRPC]
    void CallMethodString(string TargetName, string Method, string value)
    {
        if (GameObject.Find(TargetName))
        {
            GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Call a method of a object with a bool parameter
    /// </summary>
    /// <param name="TargetName">The target who has the method</param>
    /// <param name="Method">The method what will be called</param>
    /// <param name="value">The value who will passed</param>
    [PunRPC]
    void CallMethodBool(string TargetName, string Method, bool value)
    {
        if (GameObject.Find(TargetName))
        {
            GameObject.Find(TargetName).SendMessage(Method, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
