/*
 * Drives the second player from the arrow keys, with either Right Control or Right Alt as the
 * charge key. Movement and facing follow the same scheme as the WASD player.
 */
using UnityEngine;

public class P2 : Player
{
    protected override void InputHandle()
    {
        base.InputHandle();
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Move(Direction.UP);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Move(Direction.LEFT);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Move(Direction.DOWN);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Move(Direction.RIGHT);
        }

        // The two charge keys are checked separately. Holding both calls StorageForce twice per
        // frame and charges at double rate, and releasing either one calls ReleaseForce.
        if (Input.GetKey(KeyCode.RightControl))
        {
            StorageForce();
        }
        else if (_speed < _normalSpeed)
        {
            _speed = _normalSpeed;
        }
        if (Input.GetKeyUp(KeyCode.RightControl))
        {
            ReleaseForce();
        }

        if (Input.GetKey(KeyCode.RightAlt))
        {
            StorageForce();
        }
        else if (!Input.GetKey(KeyCode.RightControl) && _speed < _normalSpeed)
        {
            _speed = _normalSpeed;
        }
        if (Input.GetKeyUp(KeyCode.RightAlt))
        {
            ReleaseForce();
        }
    }

    protected override void CheckFaceDir()
    {
        // Diagonal pairs come first, so Up plus Left gives UP_LEFT. Opposite arrows such as Up
        // plus Down match no diagonal and fall through to UP.
        if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            _currFaceDir = Direction.UP_LEFT;
        }
        else if (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            _currFaceDir = Direction.UP_RIGHT;
        }
        else if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow))
        {
            _currFaceDir = Direction.DOWN_LEFT;
        }
        else if (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow))
        {
            _currFaceDir = Direction.DOWN_RIGHT;
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            _currFaceDir = Direction.UP;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            _currFaceDir = Direction.DOWN;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            _currFaceDir = Direction.LEFT;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            _currFaceDir = Direction.RIGHT;
        }
        base.CheckFaceDir();
    }
}
