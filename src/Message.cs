/*
 * Read-only envelope used as the single SendMessage argument, carrying the sending GameObject and
 * an untyped payload; PortalBullet sends one whose data is a boxed int distance.
 */
using UnityEngine;

public class Message
{
    //--------------------------------------------------
    public Message(GameObject sender, object data)
    {
        _sender = sender;
        _data = data;
    }

    //--------------------------------------------------
    private GameObject _sender;
    public GameObject sender
    {
        get { return _sender; }
    }

    //--------------------------------------------------
    private object _data;
    public object data
    {
        get { return _data; }
    }
}
