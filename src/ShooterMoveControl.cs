/*
 * Turns joystick input into small rotations of the shooter while the round is in the aiming state,
 * scaled by bow stability and sight zoom. Start chooses one of six aim curves from the bow's
 * stability stat or the improved-stability gear, and a speed factor from the sight's zoom. Each
 * FixedUpdate then maps the stick through that curve, blocks movement past the configured angle
 * limits and adds the result to the shooter's Euler angles. In aim view mode 1, the shooting
 * camera also follows the shooter once it leaves a central zone.
 */
using UnityEngine;
using DG.Tweening;
using GameInput;

public class ShooterMoveControl : MonoBehaviour
{
    // 移动控制
    private Camera shootCamera;                    //当前摄相机
    private Vector3 movement;                        // 每帧移动的值
    private GameControl gameControl;                    //游戏控制器

    public int speedType = 0;//增加稳定速度和枪法大师影响的稳定性的机制
    //瞄准平滑调整
    public float stability = 2.5f; //稳定性(0 - 5) 以走偏1/5为准，越小越稳定
    private float zoomin = 1.0f; //调整瞄准镜的移动速率(根据倍率调整)

    public AnimationCurve[] curveAimSmooth = new AnimationCurve[6];
    void Start()
    {
        gameControl = this.GetComponent<GameControl>();
        shootCamera = gameControl.cameraManager.shootCamera;

        EquipData bowdata = EquipDataManager.GetCurEquipData(EquipType.bow);
        // A stability stat of 1 selects curve 0 and a stat of 3 selects curve 2; the value is
        // floored at 0 and indexes the six curves in curveAimSmooth.
        speedType = (int)EquipDataManager.GetEquipPropData(bowdata, PropType.stability) - 1;
        speedType = speedType < 0 ? 0 : speedType;
        // Improved-stability gear moves any of the first four curves to curve 5, which also skips
        // the wider joystick radius below.
        if (CheckImprovedStability() && speedType < 4)
        {
            speedType = 5;
        }
        //第五级曲线比较平，但是如果把摇杆半径调大一点就可以获取一样的移动速度
        if (speedType < 4)
        {
            this.gameControl.GetGameUi().virualJoy.SetJoyRound(0.8f);
        }

        EquipData sightdata = EquipDataManager.GetCurEquipData(EquipType.sight);
        // Stronger zoom slows the aim: zoom of 18 or more gives 0.45, above 12 gives 0.72, 8 or
        // more gives 0.88, and anything lower keeps 1.
        if (EquipDataManager.GetEquipPropData(sightdata, PropType.zoomin) >= 18f)
        {
            zoomin = 0.45f;
        }
        else if (EquipDataManager.GetEquipPropData(sightdata, PropType.zoomin) > 12f)
        {
            zoomin = 0.72f;
        }
        else if (EquipDataManager.GetEquipPropData(sightdata, PropType.zoomin) >= 8f)
        {
            zoomin = 0.88f;
        }
    }

    protected bool CheckImprovedStability()
    {
        var gear = EquipDataManager.GetCurEquipData(EquipType.gear);
        return gear.chrct == EquipCharacteristic.improvedStability;
    }

    void FixedUpdate()
    {
        // Runs once per physics step; the displacement is not scaled by time, so aim speed follows
        // the fixed timestep.
        MoveUpdate();
    }

    public void MoveUpdate()
    {
        // The bull's-eye flag on GameControl freezes the aim.
        if (CheckMustBullEye())
        {
            return;
        }

        if (!CheckNeedMove())
        {
            return;
        }

        MoveToAim();
    }
    

    bool CheckMustBullEye()
    {
        return this.gameControl.isBullEye;
    }

    bool CheckNeedMove()
    {
        if (gameControl)
        {
            ShootStatus shootstatus = gameControl.getShootStatus();
            return shootstatus == ShootStatus.aiming;
        }
        
        Debug.LogError("Script ShootManager is lost, please check it!!!");
        return false;
    }

    protected void MoveToAim()
    {
        //获取移动值
        float h = GameInput.GameInputManager.GetAxis("MoveX");
        float v = GameInput.GameInputManager.GetAxis("MoveY");

        Vector2 displacements = CalDisplacementsAfterSmoothAdjust(h, v);
        if (displacements.x != 0 || displacements.y != 0)
        {
            Move(displacements.x, displacements.y);
        }
    }

    Vector2 CalDisplacementsAfterSmoothAdjust(float x, float y)
    {
        //原始计算
        //声明 : 射手每一帧的移动速度，可以区分为左右晃动速度和上下晃动速度
        Vector2 deFlest = new Vector2(x, y);
        // The stick's direction is kept, and its length becomes the curve value at the stick's
        // magnitude times zoomin. Example: stick (0.6, 0.8) with a curve value of 0.5 and zoomin
        // 0.72 moves by (0.216, 0.288).
        var length = curveAimSmooth[speedType].Evaluate(deFlest.magnitude) * zoomin;
        return deFlest.normalized * length;
    }

    void Move(float h,float v)
    {
        MoveBorderLimit(ref h, ref v);
        //设置每帧的移动值
        MoveShooter(h, v);

        if (GameConfig.aimViewMode == 1)
        {
            CameraMoveFollowBow();
        }
            
    }

    void MoveShooter(float h,float v)
    {
        // Vertical input changes pitch (x) with its sign flipped, and horizontal input changes yaw
        // (y).
        movement.Set(-v,h, 0f);
        //初始化射手的角度（movement存储此帧改变的值）一定是加号，具体是那个轴的正方向有下面一系列变量的赋值决定
        Vector3 shooterEuler = gameControl.shooterManager.transform.eulerAngles ;
        shooterEuler += movement ;
        gameControl.shooterManager.transform.eulerAngles = shooterEuler;
    }

    void MoveBorderLimit(ref float h, ref float v)
    {
        // eulerAngles come back in 0..360, so 180 and above means turned left (or up, for x). Only
        // input pushing further past a limit is zeroed; turning back is always allowed.
        if (gameControl.shooterManager.transform.eulerAngles.y >= 180f)         //向左移
        {
            if (gameControl.shooterManager.transform.eulerAngles.y <= GameConfig.maxLeftRotation && h < 0)//向左移角度小于最大角度
            {
                h = 0f;
            }
        }
        else if (gameControl.shooterManager.transform.eulerAngles.y >= GameConfig.maxRightAimRotation && h > 0)//向右移
        {
            h = 0f;
        }


        if (gameControl.shooterManager.transform.eulerAngles.x >= 180f)      //向上移
        {
            if (gameControl.shooterManager.transform.eulerAngles.x <= GameConfig.maxUpAimRotation && v > 0)//向上移角度小于最大角度
            {
                v = 0f;
            }
        }
        else if (gameControl.shooterManager.transform.eulerAngles.x >= GameConfig.maxDownAimRotation && v < 0)//向下移
        {
            v = 0f;
        }
    }

    /// <summary>
    /// Inside the static thresholds the camera keeps yaw or pitch at 0; beyond them it takes the
    /// shooter's angle shifted by a static threshold from GameConfig, and it always copies the
    /// shooter's roll.
    /// </summary>
    void CameraMoveFollowBow()
    {
        Vector3 tempVec = new Vector3(0, 0, 0);
        if (gameControl.shooterManager.transform.eulerAngles.y >= 180f)
        {
            if (gameControl.shooterManager.transform.eulerAngles.y <= GameConfig.maxLeftStaticRotation)
            {
                tempVec.y = gameControl.shooterManager.transform.eulerAngles.y + GameConfig.maxDownAimStaticRotation;
            }
            else
            {
                tempVec.y = 0;
            }
        }
        else if (gameControl.shooterManager.transform.eulerAngles.y >= GameConfig.maxRightAimStaticRotation)
        {
            tempVec.y = gameControl.shooterManager.transform.eulerAngles.y - GameConfig.maxRightAimStaticRotation;
        }
        else
        {
            tempVec.y = 0;
        }


        if (gameControl.shooterManager.transform.eulerAngles.x >= 180f)
        {
            if (gameControl.shooterManager.transform.eulerAngles.x <= GameConfig.maxUpAimStaticRotation)
            {
                tempVec.x = gameControl.shooterManager.transform.eulerAngles.x + GameConfig.maxDownAimStaticRotation;
            }
            else
            {
                tempVec.x = 0;
            }
        }
        else if (gameControl.shooterManager.transform.eulerAngles.x >= GameConfig.maxDownAimStaticRotation)
        {
            tempVec.x = gameControl.shooterManager.transform.eulerAngles.x - GameConfig.maxDownAimStaticRotation;
        }
        else
        {
            tempVec.x = 0;
        }

        tempVec.z = gameControl.shooterManager.transform.eulerAngles.z;
        
        shootCamera.transform.eulerAngles = tempVec;
    }
    
}
