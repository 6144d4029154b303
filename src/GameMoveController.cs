/*
 * Turns the shooter to aim, using the inertial joystick's velocity. Each Update, and only while
 * GameControl reports the aiming status, it calls virtualJoy.UpdateInput, reads the speed and
 * passes its x and y to Move. Move drops movement past GameConfig's aim limits and adds the
 * time-scaled rotation to the shooter's Euler angles. In view mode 1 it also derives the shoot
 * camera's angles from the shooter's. Start must find a GameControl on the same object.
 */
using UnityEngine;
using GameInput;
using UnityEngine.UI;

public class GameMoveController : MonoBehaviour
{
    #region 输入相关
    /// <summary>
    /// 虚拟摇杆控制器，用于控制玩家移动方向
    /// </summary>
    public InertiaVirtualJoy virtualJoy;
    #endregion
    private Vector3 movement;                   // 本次移动位置与方位
    private Camera shootCamera;                 // 当玩家在瞄准射击状态时的相机
    private GameControl gameControl;

    void Start()
    {
        gameControl = GetComponent<GameControl>();
        // Cached once, so a later change to the camera manager's shoot camera is not picked up.
        shootCamera = gameControl.cameraManager.shootCamera;
    }

    void Update()
    {
        UpdateProc();
    }

    private void UpdateProc()
    {
        // Without GameControl the frame is skipped with an error log.
        if (!gameControl) 
    	{
    		Debug.LogError("Script ShootManager is lost, please check it!!!");
    		return;
    	}
        
        // 只有在瞄准时才能移动视图调整方向
        ShootStatus ss = gameControl.getShootStatus();
        // In any other status the joystick is not updated, so its state does not advance.
        if (ss != ShootStatus.aiming)
        {
            return;
        }
        
        // ===============================================

        virtualJoy.UpdateInput();
        
        float h = virtualJoy.GetMoveSpeed().x;
        float v = virtualJoy.GetMoveSpeed().y;

        Debug.Log("movmouse0: v="+v+",h=" + h);

        // When both are zero there is no rotation this frame.
        if (h != 0 || v != 0)
        {
            Move(h, v);
        }
    }

    private void Move(float h, float v)
    {
        // ===================== 横向 =====================
        if (gameControl.shooterManager.transform.eulerAngles.y >= 180)
        {
            // eulerAngles lie in 0 to 360, so a yaw of 180 or more is a leftward turn. At or
            // inside maxLeftRotation, further left speed (h < 0) is dropped; the other branch
            // drops rightward speed past maxRightAimRotation.
            if (gameControl.shooterManager.transform.eulerAngles.y <= GameConfig.maxLeftRotation)
            {
                if (h < 0)
                {
                    h = 0;
                }
            }
        }
        else if (gameControl.shooterManager.transform.eulerAngles.y >= GameConfig.maxRightAimRotation)
        {
            if (h > 0)
            {
                h = 0;
            }
        }

        // ===================== 纵向 =====================
        if (gameControl.shooterManager.transform.eulerAngles.x >= 180)
        {
            // A pitch of 180 or more means looking up. Positive v raises the view because it
            // enters as -v, so it is dropped at the upper limit, and negative v at the lower one.
            if (gameControl.shooterManager.transform.eulerAngles.x <= GameConfig.maxUpAimRotation)
            {
                if (v > 0)
                {
                    v = 0;
                }
            }
        }
        else if (gameControl.shooterManager.transform.eulerAngles.x >= GameConfig.maxDownAimRotation)
        {
            if (v < 0)
            {
                v = 0;
            }
        }

        // 转动射箭者
        movement.Set(-v, h, 0f);
        // Scaling by frame time makes the speed degrees per second: h of 6 in a 0.02 s frame turns
        // 0.12 degrees.
        movement *= Time.deltaTime;
        Vector3 newRot = gameControl.shooterManager.transform.eulerAngles;
        newRot += movement;
        gameControl.shooterManager.transform.eulerAngles = newRot;

        // ======= 转动相机实现保持高度在固定视角保持一致 =======
        if(GameConfig.aimViewMode == 1)    // 不固定在一个位置
        {
            // Each camera angle is 0 while the shooter is inside the static limits; otherwise it
            // is the shooter's angle shifted by GameConfig.maxDownAimStaticRotation. Roll is
            // copied unchanged.
            var newPos = new Vector3(0, 0, 0);
            if (gameControl.shooterManager.transform.eulerAngles.y >= 180)
            {
                if (gameControl.shooterManager.transform.eulerAngles.y <= GameConfig.maxLeftStaticRotation)
                {
                    newPos.y = gameControl.shooterManager.transform.eulerAngles.y + GameConfig.maxDownAimStaticRotation;
                }
                else
                {
                    newPos.y = 0;
                }
            }
            else if (gameControl.shooterManager.transform.eulerAngles.y >= GameConfig.maxRightAimStaticRotation)
            {
                newPos.y = gameControl.shooterManager.transform.eulerAngles.y - GameConfig.maxDownAimStaticRotation;
            }
            else
            {
                newPos.y = 0;
            }
            if (gameControl.shooterManager.transform.eulerAngles.x >= 180)
            {
                if (gameControl.shooterManager.transform.eulerAngles.x <= GameConfig.maxUpAimStaticRotation)
                {
                    newPos.x = gameControl.shooterManager.transform.eulerAngles.x + GameConfig.maxDownAimStaticRotation;
                }
                else
                {
                    newPos.x = 0;
                }
            }
            else if (gameControl.shooterManager.transform.eulerAngles.x >= GameConfig.maxDownAimStaticRotation)
            {
                newPos.x = gameControl.shooterManager.transform.eulerAngles.x - GameConfig.maxDownAimStaticRotation;
            }
            else
            {
                newPos.x = 0;
            }
            newPos.z = gameControl.shooterManager.transform.eulerAngles.z;

            shootCamera.transform.eulerAngles = newPos;
        }
    }
}
