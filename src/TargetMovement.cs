/*
 * Moves a target sideways by sampling an AnimationCurve against a running clock. Parameters come
 * from the current mode's data at Start, and type tests sort targets into groups. Move uses
 * Time.deltaTime, so it is driven once per frame. It advances moveTime while isTiming is set and,
 * unless isStopForce is set, places a line target at initPostion.x plus the scaled curve value.
 * After a forced stop, MoveBrildeToRestore eases x toward the position predicted
 * GameConfig.rushBridleRestoreTime ahead, then clears the stop through virtual hooks that
 * subclasses override.
 */
using UnityEngine;
using DG.Tweening;

public class TargetMovement : MonoBehaviour
{
    public AnimationCurve curveMove;

    public TargetType movenType;

    /// <summary>
    /// Scale applied along x to the curve value, in world units.
    /// </summary>
    public float movexDistance = 5.0f;


    public float moveCycle=10.0f;

    /// <summary>
    /// Offset subtracted from moveTime, so the curve is sampled at 0 when moveTime reaches this
    /// value.
    /// </summary>
    public float moveStartTime = 1.0f;
    public GameObject target;

    /// <summary>
    /// Gates the clock in Move, while isStopForce below freezes only the position.
    /// </summary>
    public bool isTiming = true;

    public bool isStopForce = false;

    protected Vector3 initPostion;
    protected float moveTime;
    public static int moveTypeCount = 9;

    public bool isSplineTarget;

    private void Start()
    {
       
        initPostion = target.transform.position;

        InitTargetMoveParam();
        ResetMoveTime();
    }

    protected virtual void InitTargetMoveParam()
    {
        // Modes not listed keep the inspector values.
        if (GameDataManager.gameMode == GameMode.train || GameDataManager.gameMode == GameMode.mission
            || GameDataManager.gameMode==GameMode.drawPrize)
        {
            GameLevData gameLevData = GameDataManager.GetGameLevData();
            movenType = gameLevData.bridleMoveType;
            movexDistance = gameLevData.bridleMoveRange;
            moveCycle = gameLevData.bridleMoveCycle;

        }else if (GameDataManager.gameMode == GameMode.classicsolo)
        {
            ClassicSoloData classicData = ClassicDataManager.GetCurClassicData();
            movenType = classicData.bridleMoveType;
            movexDistance = classicData.bridleMoveRange;
            moveCycle = classicData.bridleMoveCycle;

        }else if (GameDataManager.gameMode == GameMode.rush)
        {
            RushData rushData = RushDataManager.GetCurRushData();
            movenType = rushData.bridleMoveType;
            movexDistance = rushData.bridleMoveRange;
            moveCycle = rushData.bridleMoveCycle;
        }
      
        isSplineTarget = false;
        isTiming = true;
        isStopForce = false;
        isStartRestoreBridle = false;
    }

    public void ResetParam()
    {
        moveTime = 0;
        moveStartTime = 0;
        // Re-anchors the motion at where the target stands now, so the curve restarts from this
        // spot.
        initPostion = target.transform.position;
    }

    public float GetMoveTime()
    {
        return moveTime;
    }

    public float GetMoveStartTime()
    {
        return moveStartTime;
    }

    protected void ResetMoveTime()
    {
        moveTime = 0;
    }

    public void SetStartTime(float time)
    {
        moveStartTime = time;
    }

    public virtual void Move()
    {
        if (isTiming)
        {
            moveTime += Time.deltaTime;
        }

        if (isStopForce) return;

        // Only line targets are positioned here; other types leave the transform unchanged in this
        // method.
        switch (movenType)
        {
            case TargetType.line:
                MoveLine();
                break;
        }
    }
    
    void MoveLine()
    {
        Vector3 position = initPostion;
        // Time is in quarter-cycle units, e.g. moveCycle 10, moveTime 7.5 and start 1 give 6.5 /
        // 2.5 = 2.6.
        float aniTime = (moveTime - moveStartTime) / (moveCycle * 0.25f);
        float deltax = curveMove.Evaluate(aniTime) * movexDistance;
        position.x += deltax;
        target.transform.position = position;
    }

   

    void Movevibrate()
    {
        // After one full cycle this resets to initPostion; before that it offsets z rather than x.
        if (moveTime - moveStartTime >= moveCycle)
        {
            transform.position = initPostion;
            return;
        }

        float aniTime = (moveTime - moveStartTime) / (moveCycle / 4.0f);
        float deltax = curveMove.Evaluate(aniTime) * movexDistance;
        target.transform.position = new Vector3(initPostion.x,initPostion.y,initPostion.z + deltax);

    }

    // 预测n秒后的位置
    public Vector3 GetPredictionMove(float predictionTime)
    {
        Vector3 position = initPostion;
        // Same formula as MoveLine with the clock moved predictionTime ahead; y and z stay at
        // initPostion.
        float aniTime = (moveTime + predictionTime - moveStartTime) / (moveCycle / 4.0f);
        float deltax = curveMove.Evaluate(aniTime) * movexDistance;
        position.x += deltax;

        return position;
    }


    public bool IsSplineTarget()
    {
        return movenType == TargetType.circular || movenType == TargetType.diamond || movenType == TargetType.VerticalLine || movenType == TargetType.SArc
            || movenType == TargetType.Heart || movenType == TargetType.Peach;
    }

    public static bool IsCommonMoveTarget(TargetType type)
    {
        return type == TargetType.circular || type == TargetType.diamond || type == TargetType.VerticalLine || type == TargetType.line || type == TargetType.SArc 
            || type == TargetType.Heart || type == TargetType.Peach;
    }

    /// <summary>
    /// Adds the two obstacle types to IsCommonMoveTarget's list.
    /// </summary>
    public bool IsMoveTarget()
    {
        return movenType == TargetType.circular || movenType == TargetType.diamond || movenType == TargetType.VerticalLine || movenType == TargetType.line || movenType == TargetType.SArc ||
             movenType == TargetType.Heart || movenType == TargetType.Peach
            || movenType == TargetType.lineObstacle || movenType == TargetType.verticalObstacle;
    }

    public bool IsDiffcultMoveTarget()
    {
        return movenType == TargetType.circular || movenType == TargetType.diamond || movenType == TargetType.Heart || movenType == TargetType.Peach;
    }


    public bool IsSpecialTarget()
    {
        return movenType == TargetType.baloon || movenType == TargetType.gift || movenType == TargetType.bottlePlat || movenType == TargetType.bottleMXN;
    }

    public static bool IsSpecialTarget(TargetType type)
    {
        return type == TargetType.baloon || type == TargetType.gift || type == TargetType.bottlePlat || type == TargetType.bottleMXN;
    }

    public virtual bool isPauseWaitRestore()
    {
        return isStopForce;
    }

    /// <summary>
    /// Freezes position only; the clock in Move still runs while isTiming is set.
    /// </summary>
    public virtual void PauseMoveWaitRestore()
    {
        isStopForce = true;
    }

    public virtual void RestoreMove()
    {
        isStopForce = false;
    }

    public virtual void PauseMove()
    {
        isTiming = false;
    }

    public virtual void ResumeMove()
    {
        isTiming = true;
    }

    protected bool isStartRestoreBridle = false;

    protected float bridelRestotreLastTime = 0.0f;

    /// <summary>
    /// Clears the latch so the next restore takes a new start and target, then calls the virtual
    /// RestoreMove so a subclass resumes its own motion.
    /// </summary>
    protected void RestoreBrildeMove()
    {
        isStartRestoreBridle = false;
        RestoreMove();
    }

    Vector3 bridleRestoreStartPos = new Vector3();
    Vector3 bridleRestoreTargetPos = new Vector3();
    public virtual void MoveBrildeToRestore()
    {
        if (!isStartRestoreBridle)
        {
            isStartRestoreBridle = true;
            bridelRestotreLastTime = 0.0f;
            bridleRestoreStartPos = target.transform.position;
            // Aims at where the line curve puts the target rushBridleRestoreTime later, so the
            // ease ends near its scheduled position.
            bridleRestoreTargetPos=GetPredictionMove(GameConfig.rushBridleRestoreTime);
                }

        bridelRestotreLastTime += Time.deltaTime;

        // Clamping makes the final ratio exactly 1, so x lands on the target on the frame the stop
        // is cleared; a 0.5s restore at 0.02s per frame takes about 25 frames.
        if (bridelRestotreLastTime > GameConfig.rushBridleRestoreTime)
        {
            bridelRestotreLastTime = GameConfig.rushBridleRestoreTime;
            RestoreBrildeMove();
        }

        Vector3 position = target.transform.position;

        // Only x is eased; y and z keep their current values.
        position.x = Mathf.Lerp(bridleRestoreStartPos.x,bridleRestoreTargetPos.x, bridelRestotreLastTime / GameConfig.rushBridleRestoreTime);

        target.transform.position = position;
    }

}
