/*
 * Each frame, orbits this object by angle degrees about axis through the player's position.
 */
using UnityEngine;

public class RotateAroundObject : MonoBehaviour
{
    public Transform player;
    public Vector3 axis;
    public float angle;
   
    void Update()
    {
        transform.RotateAround(player.position, axis, angle);
    }
}
