// Stand-in for the touch joystick package's EasyJoystick (outside code, not to be had here): only
// the switch the game turns on and off.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public bool enable = true;
}
