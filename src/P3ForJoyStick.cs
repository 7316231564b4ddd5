/*
 * Drives a third player from a gamepad. The VerticalJoyStick and HorizontalJoyStick axes move the
 * player and set facing, and joystick button 0 charges and releases a shot.
 */
using UnityEngine;

public class P3ForJoyStick : Player{
    protected override void InputHandle()
    {
        base.InputHandle();

        // Logs every connected joystick name on each frame.
        foreach (var str in Input.GetJoystickNames())
        {
            Debug.Log(str);
        }
		// Only the sign of each axis is used, so any nonzero tilt moves at full _speed.
		if (Input.GetAxis("VerticalJoyStick") > 0)
		{
			Move(Direction.UP);
		}
		if (Input.GetAxis("VerticalJoyStick") < 0)
		{
			Move(Direction.DOWN);
		}
		if (Input.GetAxis("HorizontalJoyStick") < 0)
		{
			Move(Direction.LEFT);
		}
		if (Input.GetAxis("HorizontalJoyStick") > 0)
		{
			Move(Direction.RIGHT);
		}
		// No branch here restores _speed when the button is up; speed returns to normal only
		// through ReleaseForce.
		if (Input.GetKey(KeyCode.Joystick1Button0))
		{
			StorageForce();
		}
		if (Input.GetKeyUp(KeyCode.Joystick1Button0))
		{
			ReleaseForce();
		}
    }

    protected override void CheckFaceDir()
    {
	    
	    // Diagonals need both axes nonzero and are tested first. Otherwise, whichever single axis
	    // is nonzero sets the facing.
	    if (Input.GetAxis("HorizontalJoyStick") < 0 && Input.GetAxis("VerticalJoyStick") > 0)
	    {
		    _currFaceDir = Direction.UP_LEFT;
	    }else if (Input.GetAxis("HorizontalJoyStick") > 0 && Input.GetAxis("VerticalJoyStick") > 0)
	    {
		    _currFaceDir = Direction.UP_RIGHT;
	    }
	    else if (Input.GetAxis("HorizontalJoyStick") < 0 && Input.GetAxis("VerticalJoyStick") < 0)
	    {
		    _currFaceDir = Direction.DOWN_LEFT;
	    }
	    else if (Input.GetAxis("HorizontalJoyStick") > 0 && Input.GetAxis("VerticalJoyStick") < 0)
	    {
		    _currFaceDir = Direction.DOWN_RIGHT;
	    }else if (Input.GetAxis("HorizontalJoyStick") > 0)
	    {
		    _currFaceDir = Direction.RIGHT;
	    }else if (Input.GetAxis("HorizontalJoyStick") < 0)
	    {
		    _currFaceDir = Direction.LEFT;
	    }
	    else if (Input.GetAxis("VerticalJoyStick") > 0)
	    {
		    _currFaceDir = Direction.UP;
	    }
	    else if (Input.GetAxis("VerticalJoyStick") < 0)
	    {
		    _currFaceDir = Direction.DOWN;
	    }
	    
        base.CheckFaceDir();
    }
}
