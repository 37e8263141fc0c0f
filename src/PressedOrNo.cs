/*
 * Tracks whether the mouse is held on this object's collider, exposing the latest instance
 * statically.
 */
using UnityEngine;

public class PressedOrNo : MonoBehaviour 
{
    public bool pressed = false;
    public static PressedOrNo refrence;

    void Start()
    {
        refrence = this;
    }

    void OnMouseDown()
    {
        pressed = true;
    }
    void OnMouseUp()
    {
        pressed = false;
    }
}
