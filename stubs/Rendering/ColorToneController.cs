// Stand-in for the game's colour-tone post effect: nothing of it is called; it draws nothing.
using UnityEngine;

public class ColorToneController : MonoBehaviour
{
}
