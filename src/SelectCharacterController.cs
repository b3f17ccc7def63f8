using UnityEngine;

/// <summary>The character-select scene; SceneManager.SelectCharacter sets SinglePlayer.</summary>
public class SelectCharacterController : MonoBehaviour
{
    public static bool SinglePlayer = true;
    public static int TwoPlayerSelectState;
}
