/*
 * Turns drag input into bow rotation through a physics proxy. During the aiming state, each
 * FixedUpdate pushes the rockerCapsule rigidbody with the MoveX and MoveY axes and sets its drag
 * from a smoothing curve. It then rotates the shooter by how far the capsule moved since the
 * previous step. lastRockerPosition is the reference for that delta and must be reset together
 * with the capsule, as StopForce does. Rotation is clamped at configured borders, and the camera
 * follows the bow when GameConfig.aimViewMode is 1.
 */
using UnityEngine;


public class shooterMovement : MonoBehaviour
{
    public Rigidbody rockerCapsule;
    public Vector3 lastRockerPosition;
    protected Camera shootCamera;
    private Vector3 movement;                   // The vector to store the direction of the player's movement.
    private GameControl gameControl;

    /// <summary>
    /// Indexed by speedType; the smoothing methods fall back to index 0 when speedType is out of
    /// range.
    /// </summary>
    public AnimationCurve[] curveAimSmooth=new AnimationCurve[5];   //滑动瞄准平滑速率
    public int speedType;
    public float stability=100;   //稳定性

    void Start()
    {
        lastRockerPosition.Set(0,0,0);
        gameControl = GetComponent<GameControl>();
        shootCamera = gameControl.cameraManager.shootCamera;
        //获取相应操控灵敏度和稳定性参数
        EquipData data = EquipDataManager.GetCurEquipData(EquipType.bow);
        // The field default of 100 is replaced by the configured standard stability, not by the
        // bow's own value.
        stability = GameConfig.standardStability;
        //为了保证capsuleRigitbody.drag的精度，目前设置前6种级别的速率

        speedType = (int)(EquipDataManager.GetEquipPropData(data, PropType.stability, 0) - 1);
        // speedType is the bow's stability property minus one, floored at 0. A property of 1 or
        // less therefore uses curve 0, and a property of 3 uses curve 2.
        speedType = speedType < 0 ? 0 : speedType;
    }

    void FixedUpdate()
    {
        MoveUpdate();
    }
    
    public void MoveUpdate()
    {
        if (!CheckNeedMove())
            return;

        // Force and drag are applied before the displacement is read. The delta therefore reflects
        // capsule motion from the physics steps since the previous call, not this call's new
        // force.
        UpdateForceToRocker();

        MoveToAim();
    }

    //朝向瞄准目标移动
    protected void MoveToAim()
    {
        Vector3 rockerDisplacements = CalRockerDisplacements();
        // Zero movement skips Move, so the border checks and camera follow run only when the
        // capsule actually moved.
        if ((rockerDisplacements.x != 0 ||rockerDisplacements.y != 0))
        {
            Move(rockerDisplacements.x, rockerDisplacements.y);
        }

    }

    //将外力作用于小胶囊 采用拖动平滑
    protected void UpdateForceToRocker()
    {
        //根据输入类改变弓箭移动
        float h = GameInput.GameInputManager.GetAxis("MoveX");
        float v = GameInput.GameInputManager.GetAxis("MoveY");
        // Drag comes from the curve value at the input magnitude times 10, so a curve value of 0.5
        // gives drag 5, which damps the capsule harder.
        Vector3 inputForce = new Vector3(h, v, 0);
        //拖动平滑
        rockerCapsule.drag = CalDisplacementsAfterSmoothDrag(h, v);
        // The push scales linearly with stability: input (1, 0) at stability 100 is a force of 100
        // along x.
        rockerCapsule.AddForce(inputForce * stability);
     
    }

    //移动小胶囊
    private Vector3 CalRockerDisplacements()
    {
        Vector3 newRockerPosition = rockerCapsule.gameObject.transform.position;
        Vector3 rockerDisplacements = newRockerPosition - lastRockerPosition;
        // Storing the new position makes the next call return only the motion that happens after
        // this one.
        lastRockerPosition = newRockerPosition;
        return rockerDisplacements;
    }

    public void StopForce()
    {
        rockerCapsule.velocity = new Vector3(0,0,0);
        rockerCapsule.transform.position =new Vector3(0,0,0);
        // Resetting lastRockerPosition together with the capsule keeps the jump back to the origin
        // from being read as one large rotation on the next step.
        lastRockerPosition.Set(0,0,0);
        
    }

    //检测是否需要移动
    private bool CheckNeedMove()
    {
        if (gameControl)
        {
            ShootStatus status = gameControl.getShootStatus();
            // Only the aiming state moves the bow. A missing GameControl logs an error and blocks
            // movement.
            return (status == ShootStatus.aiming);
        }
        else
        {
            Debug.LogError("Script ShootManager is lost, please check it!!!");
            return false ;
        }
    }

    #region 瞄准模式1
    //更新瞄准相关数据 
    private void UpdateArchey1()
    {
        if (!gameControl)
        {
            Debug.LogError("Script ShootManager is lost, please check it!!!");
            return;
        }

        ShootStatus status = gameControl.getShootStatus();
        if (status != ShootStatus.aiming)
        {
            return;
        }
        
        //根据输入类改变弓箭移动
        float h = GameInput.GameInputManager.GetAxis("MoveX");
        float v = GameInput.GameInputManager.GetAxis("MoveY");

        //平滑速度
        Vector2 displacementAfterAdjust = CalDisplacementsAfterSmoothAdjust(h, v);  

        if (h != 0 || v != 0)
        {
            Move(displacementAfterAdjust.x, displacementAfterAdjust.y);
        }

    }

    //位移后进行平滑操作 根据Animator深度动画器的曲线调整速率
    private Vector2 CalDisplacementsAfterSmoothAdjust(float x, float y)
    {
        Vector2 axisVec = new Vector2(x, y);                            //输入管理器给出的方向和距离
        // Values above 4 fall back to curve 0, matching the five curves the field starts with, and
        // the reset stays in the field.
        if (speedType > 4)
            speedType = 0;
        float speed = curveAimSmooth[speedType].Evaluate(axisVec.magnitude);//根据曲线和摇杆偏离中心的距离确定速度。
        // Input (3, 4) has magnitude 5, so the result is the unit direction (0.6, 0.8) scaled by
        // the curve value at 5.
        return axisVec.normalized * speed;    //方向在桌面上的单位向量与速度相乘
    }

    //位移后进行平滑加速呢操作 根据Animator深度动画器的曲线调整速率
    private float CalDisplacementsAfterSmoothDrag(float x, float y)
    {
        Vector2 axisVec = new Vector2(x, y);                            //输入管理器给出的方向和距离

        float speed;
        // For speedType 0 to 9 the curve sets the drag, and above 9 the current drag is kept. An
        // index past the array end is reset to 0 and stays reset.
        if (speedType <= 9)
        {
            if (speedType > curveAimSmooth.Length - 1)
                speedType = 0;
            speed = curveAimSmooth[speedType].Evaluate(axisVec.magnitude) * 10;//根据曲线和摇杆偏离中心的距离确定速度。
        }
        else
        {
            speed = rockerCapsule.drag;
        }

        return speed;
    }
    //移动弓箭
    private void Move(float h, float v)
    {
        //限制边界
        MoveBorderLimit(ref h, ref v);

        //移动弓箭
        MoveShooter(h, v);

        //根据参数决定摄像机是否随动
        if (GameConfig.aimViewMode == 1)
            CameraMoveFollowBow();
    }

    //箭矢朝水平和竖直方向移动
    private void MoveShooter(float h, float v)
    {
        //弓箭水平和竖直方向随输入移动
        movement.Set(-v, h, 0f);

        //箭矢的当前朝向角度
        Vector3 eulerAngels = gameControl.shooterManager.transform.eulerAngles;
        // Horizontal input adds to the yaw, and vertical input is subtracted from the x angle, so
        // a positive v lowers euler x.
        eulerAngels += movement;
        //箭矢的朝向赋给当前物体。
        gameControl.shooterManager.transform.eulerAngles = eulerAngels;
    }

    //限制边界
    private void MoveBorderLimit(ref float h, ref float v)
    {
        //y轴的左边界
        if (gameControl.shooterManager.transform.eulerAngles.y >= 180)
        {
            // Euler angles run from 0 to 360, so a y of 180 or more means the bow is turned left.
            // At or past maxLeftRotation, only further leftward input (h < 0) is zeroed, and
            // moving back to the right is still allowed.
            if (gameControl.shooterManager.transform.eulerAngles.y <= GameConfig.maxLeftRotation && h < 0)
            {
                h = 0;
            }
        }
        //Y轴右边界
        else
        {
            if (gameControl.shooterManager.transform.eulerAngles.y >= GameConfig.maxRightAimRotation && h > 0)
            {
                h = 0;
            }
        }
        //X轴朝上边界
        if (gameControl.shooterManager.transform.eulerAngles.x >= 180)
        {
            // The same wrap applies to x: 180 or more means aiming up, and at the up limit only a
            // positive v is cancelled. Below 180, the down limit cancels a negative v.
            if (gameControl.shooterManager.transform.eulerAngles.x <= GameConfig.maxUpAimRotation && v > 0)
            {
                v = 0;
            }
        }
        //X轴朝下边界
        else
        {
            if (gameControl.shooterManager.transform.eulerAngles.x >= GameConfig.maxDownAimRotation && v < 0)
            {
                v = 0;
            }
        }
    }

    //摄像机跟随弓箭
    private void CameraMoveFollowBow()
    {
        Vector3 cameraStaticRange = new Vector3(0, 0, 0);
        if (gameControl.shooterManager.transform.eulerAngles.y >= 180)
        {
            if (gameControl.shooterManager.transform.eulerAngles.y <= GameConfig.maxLeftStaticRotation)
            {
                // Past a static threshold, the camera follows the bow by the excess angle, offset
                // by maxDownAimStaticRotation on every side. Inside the threshold, the camera
                // angle is 0.
                cameraStaticRange.y = gameControl.shooterManager.transform.eulerAngles.y + GameConfig.maxDownAimStaticRotation;
            }
            else
            {
                cameraStaticRange.y = 0;
            }
        }
        //Y轴右边界
        else
        {
            if (gameControl.shooterManager.transform.eulerAngles.y >= GameConfig.maxRightAimStaticRotation)
                cameraStaticRange.y = gameControl.shooterManager.transform.eulerAngles.y - GameConfig.maxDownAimStaticRotation;
            else
                cameraStaticRange.y = 0;
        }
        //X轴朝上边界
        if (gameControl.shooterManager.transform.eulerAngles.x >= 180)
        {
            if (gameControl.shooterManager.transform.eulerAngles.x <= GameConfig.maxUpAimStaticRotation)
                cameraStaticRange.x = gameControl.shooterManager.transform.eulerAngles.x + GameConfig.maxDownAimStaticRotation;
            else
                cameraStaticRange.x = 0;
        }
        //X轴朝下边界
        else
        {
            if (gameControl.shooterManager.transform.eulerAngles.x >= GameConfig.maxDownAimStaticRotation)
                cameraStaticRange.x = gameControl.shooterManager.transform.eulerAngles.x - GameConfig.maxDownAimStaticRotation;
            else
                cameraStaticRange.x = 0;
        }
        // The roll is copied straight from the bow.
        cameraStaticRange.z = gameControl.shooterManager.transform.eulerAngles.z;
        shootCamera.transform.eulerAngles = cameraStaticRange;
    }
    #endregion

}
