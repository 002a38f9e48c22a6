// Stand-in for the NGUI plug-in's UIButton; presses reach the menus' public methods directly.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
