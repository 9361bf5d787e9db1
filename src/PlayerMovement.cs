/*
 * Moves the player each physics step from the left joystick, mapping its x and y onto local x and
 * z at playerSpeed units per second.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public GameObject eje;
    public LeftJoystick leftJoystick;
    Vector3 leftJoystickInput;

    public float playerSpeed = 6;

    private void FixedUpdate()
    {
        leftJoystickInput = leftJoystick.GetInputDirection();

        if (leftJoystickInput != Vector3.zero)
        {
            Vector3 input = new Vector3 (leftJoystickInput.x, 0, leftJoystickInput.y );
            transform.Translate(input * playerSpeed * Time.deltaTime);
        } 
    }
}
