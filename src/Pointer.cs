/*
 * Each frame, after all Update calls have run, turns this object to face the point transform.
 */
using UnityEngine;

public class Pointer : MonoBehaviour
{
    public Transform point;

    private void LateUpdate()
    {
        transform.LookAt(point);
    }
}
