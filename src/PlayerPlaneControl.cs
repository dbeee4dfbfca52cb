/*
 * Turns player input into plane movement and firing. Init must be called before FixedUpdate does
 * anything. Each physics step then steers the player's plane toward the joystick direction, or
 * straight down once the plane is dead, and fires while the fire button is held or lock-fire is
 * on. Stop halts both by clearing the initialized flag.
 */
using System;
using UnityEngine;

public class PlayerPlaneControl : MonoBehaviour
{
    public HoldButton FireButton;
    public LockFire LockFire;
    private GameController _gameController;
    private bool _initialized;
    private WorldParams _worldParams;
    private DateTime _lastShootTime;

    private Vector2 _lastVelocity = Vector2.zero;
    

    public void Init(GameController gameController, WorldParams worldParams)
    {
        _lastShootTime = DateTime.Now;
        _gameController = gameController;
        _worldParams = worldParams;
        _initialized = true;
    }

    public void Shoot()
    {
        // The minimum interval is shootSpeed times the base delay (0.5 and 0.2 s allow one shot
        // per 0.1 s), timed with DateTime wall-clock time rather than Unity time.
        if ((float)(DateTime.Now - _lastShootTime).TotalSeconds < _gameController.PlayerControl.planeBuilder.shootSpeed * _worldParams.BulletBaseShootDelay)
            return;
        
        GameController.instance.Shoot(_worldParams.BulletBaseDamage, _worldParams.BulletSpeed);
        _lastShootTime = DateTime.Now;
    }

    private void FixedUpdate()
    {
        if(!_initialized)
            return;

        CheckVelocity();

        if (LockFire.isLocked || FireButton.Pressed)
            Shoot();
    }
    
    private void CheckVelocity()
    {
        Vector2 delta;

        if (_gameController.PlayerControl.isDead)
            delta = Vector2.down;
        else
        {
            var pointer = new Vector2(Joystick.GetAxis(0), Joystick.GetAxis(1));
            delta = pointer.normalized;
        }

        // With no joystick input the current heading is kept.
        if (delta.x == 0 && delta.y == 0)
        {
            return;
        }

        // Once the heading has turned fully onto the input, the stored result equals it and
        // further updates are skipped.
        if (delta == _lastVelocity)
        {
            return;
        }

        // Rotates the current velocity toward the input by at most RotateSpeed times angSpeedCoeff
        // times the step, in radians, so turns are rate-limited; a magnitude delta of 0 keeps the
        // length before it is normalized.
        _lastVelocity = Vector3.RotateTowards(_gameController.PlayerControl.Velocity, delta, _worldParams.RotateSpeed * _gameController.PlayerControl.planeBuilder.angSpeedCoeff * Time.fixedDeltaTime, 0).normalized;


        _gameController.SetPlayerControlVelocity(_lastVelocity);
    }

    public void Stop()
    {
        _initialized = false;
    }
}
