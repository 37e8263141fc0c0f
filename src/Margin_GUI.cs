using UnityEngine;

public class Margin_GUI : MonoBehaviour
{
    /// <summary>
    /// These are read once, when the class first loads, so a later resolution change is not
    /// reflected.
    /// </summary>
    public static Vector2 topLeft = new Vector2(0, 0);
    public static Vector2 middleLeft = new Vector2(0, Screen.height / 2);
    public static Vector2 bottomLeft = new Vector2(0, Screen.height);

    public static Vector2 topCenter = new Vector2(Screen.width / 2, 0);
    public static Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
    public static Vector2 bottomCenter = new Vector2(Screen.width / 2, Screen.height);

    public static Vector2 topRight = new Vector2(Screen.width, 0);
    public static Vector2 middleRight = new Vector2(Screen.width, Screen.height / 2);
    public static Vector2 bottomRight = new Vector2(Screen.width, Screen.height);

    /// <summary>
    /// Integer division runs before the +1. For example, width 1080 gives 54+1 = 55.
    /// </summary>
    public static float widthTwentieth = (Screen.width/20)+1  ;
    public static float heightTwentieth = (Screen.height/20)+1 ;
}
