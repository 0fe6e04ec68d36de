// Stand-in for the car package's controllers (outside code, not to be had here): the game only
// switches them on, and they drive nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}

public class RCC_AICarController : MonoBehaviour
{
}
