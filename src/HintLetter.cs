using UnityEngine;

/// <summary>
/// A letter of the hint alphabet; Hints finds it by letterName.
/// </summary>
public class HintLetter : MonoBehaviour
{
    public string letterName;
}
