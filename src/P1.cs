/*
 * Drives the first player from the keyboard. WASD moves the player and sets facing, holding Space
 * charges a shot through the Player base class, and releasing Space fires it.
 */
using UnityEngine;

public class P1 : Player{
    protected override void InputHandle()
    {
        base.InputHandle();
        
        // The four checks are independent, so W plus D moves diagonally by calling Move twice in
        // one frame.
        if (Input.GetKey(KeyCode.W))
        {
            Move(Direction.UP);
        }
        if (Input.GetKey(KeyCode.A))
        {
            Move(Direction.LEFT);
        }
        if (Input.GetKey(KeyCode.S))
        {
            Move(Direction.DOWN);
        }
        if (Input.GetKey(KeyCode.D))
        {
            Move(Direction.RIGHT);
        }
        if (Input.GetKey(KeyCode.Space))
        {
            StorageForce();
        }
        else if (_speed < _normalSpeed)
        {
            _speed = _normalSpeed;
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            ReleaseForce();
        }
    }

    protected override void CheckFaceDir()
    {
        // Diagonal pairs are tested before single keys, so W+A gives UP_LEFT. With opposite keys
        // such as W+S, no diagonal matches and the earlier single test, UP, wins.
        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            _currFaceDir = Direction.UP_LEFT;
        }else if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            _currFaceDir = Direction.UP_RIGHT;
        }
        else if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            _currFaceDir = Direction.DOWN_LEFT;
        }
        else if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            _currFaceDir = Direction.DOWN_RIGHT;
        }else if (Input.GetKey(KeyCode.W))
        {
            _currFaceDir = Direction.UP;
        }else if (Input.GetKey(KeyCode.S))
        {
            _currFaceDir = Direction.DOWN;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            _currFaceDir = Direction.LEFT;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            _currFaceDir = Direction.RIGHT;
        }
        base.CheckFaceDir();
    }
}
