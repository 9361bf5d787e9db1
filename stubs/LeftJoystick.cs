// Stand-in for the on-screen joystick asset: the host holds the stick at a direction (x, y from -1 to 1),
// zero when it lets go.
using UnityEngine;

public class LeftJoystick : MonoBehaviour
{
    public Vector3 direction;

    public Vector3 GetInputDirection() => direction;
}
