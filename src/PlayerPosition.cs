/*
 * Shares two public level values through a static instance assigned in Awake.
 */
using UnityEngine;

public class PlayerPosition : MonoBehaviour
{
    public static PlayerPosition refrence;
    public float currentLevel;
    public float totalLevel;

    void Awake()
    {
        refrence = this;
    }

    void Update()
    {
    }
}
