// Stand-in for the minimap package's MapMarker (outside code, not to be had here): the marker's
// state, which the package's minimap would draw.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public bool isActive;
    public Sprite markerSprite;
}
