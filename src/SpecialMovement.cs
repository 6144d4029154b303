/*
 * Animates a special target each frame in one of several patterns chosen from level data: moving
 * along a line, swaying its children, scaling, rotating, or a heartbeat of swelling and lifting.
 * Start records the target's starting position and scale and loads the pattern. Update then calls
 * Move, which advances the shared moveTime clock and dispatches on moveType. Most patterns take t
 * as elapsed time over moveCycle, sample an AnimationCurve at t and scale it by movexDistance.
 * They set the pose from the starting values, so they do not drift.
 */
using UnityEngine;
public class SpecialMovement : TargetMovement
{
    public AnimationCurve scaleCurve;
    public AnimationCurve staggerCurve;
    public AnimationCurve arcCurve;
    public AnimationCurve linePingpangCurve;
    public AnimationCurve lineCurve;
    SpecTargetMoveType moveType;
    private Vector3 initScale;
    void Start()
    {
        // Position and scale must be captured before any movement, since every pattern is measured
        // from them.
        initPostion = target.transform.position;//initPostion等于target初始位置
        initScale = target.transform.localScale;
        InitTargetMoveParam();
        ResetMoveTime();
    }
    void Update()
    {
        Move();
    }

    protected override void InitTargetMoveParam()
    {
        // Parameters are loaded only in classic, mission and draw-prize modes; otherwise moveType
        // keeps its current value.
        if (GameDataManager.gameMode == GameMode.classicsolo || GameDataManager.gameMode == GameMode.mission || GameDataManager.gameMode == GameMode.drawPrize)
        {
            GameLevData ld = GameDataManager.GetGameLevData();
            SpecicalTargetData data = SpecicalTargetsData.GetSpecialData(ld.bridleMoveType,ld.specId);
            moveType = data.moveType;
            movenType = ld.bridleMoveType;
            movexDistance = data.moveRange;
            moveCycle = data.moveCycle;
        }
        isSplineTarget = false;
        isTiming = true;
        isStopForce = false;
        isStartRestoreBridle = false;
    }

    //Move方式，
    public override void Move()
    {
        // The clock runs whenever isTiming is set, even while isStopForce holds the target still,
        // so the pattern resumes at a later phase.
        if (isTiming)
        {
            moveTime += Time.deltaTime;
        }
        if (isStopForce)
        {
            return;
        }

        switch (moveType)
        {
            case SpecTargetMoveType.stagger:
                MoveStagger();
                break;
            case SpecTargetMoveType.scale:
                MoveScale();
                break;
            case SpecTargetMoveType.rotationAroudX:
                MoveRotationAroudX();
                break;
            case SpecTargetMoveType.rotationAroudY:
                MoveRotationAroudY();
                break;
            case SpecTargetMoveType.lineRight:
                MoveLineX();
                break;
            case SpecTargetMoveType.lineUp:
                MoveLineY();
                break;
            case SpecTargetMoveType.lineUpRight:
                MoveLineBallonXY();
                break;
            case SpecTargetMoveType.rotationFullAroudY:
                MovAroundYFull();
                break;
            case SpecTargetMoveType.lineAngle45:
                MoveLineAngle45();
                break;
            case SpecTargetMoveType.heartbeat:
                MoveHeartbeat();
                break;
            default:
                break;
        }
    }

    void MoveScale()
    {
        // Adds the same offset to each axis of the starting scale. With scale 1, movexDistance 0.8
        // and a curve value of 1, the target grows to 1.2.
        Vector3 pos = initScale;
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = scaleCurve.Evaluate(t) * (1 - movexDistance);
        pos += new Vector3(value, value, value);
        
        target.transform.localScale = pos;
    }

    void MoveStagger()
    {
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = staggerCurve.Evaluate(t) * movexDistance;

        // Even children move right and odd children left of the target's starting x by the same
        // amount, keeping their own y and z.
        for (int i = 0; i < target.transform.childCount; i++)
        {
            Vector3 pos = target.transform.GetChild(i).position;
            if (i % 2 == 0)
            {
                pos.x = initPostion.x + value;
            }
            else
            {
                pos.x = initPostion.x - value;
            }
            target.transform.GetChild(i).position = pos;
        }
    }

    void MoveRotationAroudY()
    {
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = linePingpangCurve.Evaluate(t) * movexDistance ;
        // Sets the Y angle absolutely from the curve, zeroing X and Z. It then adds a small extra
        // turn about this object's up axis, scaled by frame time.
        Vector2 rotate = new Vector3(0, value, 0);
        target.transform.eulerAngles = rotate;
        Vector3 aroundAxie = transform.up.normalized * value / moveCycle;
        target.transform.Rotate(aroundAxie * Time.deltaTime, Space.World);
    }

    void MoveRotationAroudX()
    {
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = linePingpangCurve.Evaluate(t) * movexDistance;
        // Sets only the X angle; Y and Z are reset to zero each frame.
        Vector2 rotate = new Vector3(value, 0, 0);
        target.transform.eulerAngles = rotate;
    }

    void MoveLineX()
    {
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = linePingpangCurve.Evaluate(t) * movexDistance;
        Vector3 pos = initPostion;
        pos.x = initPostion.x + value;
        target.transform.position = pos;
    }

    void MoveLineY()
    {
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = linePingpangCurve.Evaluate(t) * movexDistance;
        Vector3 pos = initPostion;
        pos.y = initPostion.y + value;
        target.transform.position = pos;
    }

   void MoveLineBallonXY()
    {
        // The vertical arc runs eight times as fast as the horizontal sweep, at a fifth of the
        // range. With moveCycle 4 and 1 s elapsed, the arc samples t 2 and the sweep t 0.25.
        float t = (moveTime - moveStartTime) / moveCycle * 8;
        float value = arcCurve.Evaluate(t) * movexDistance * 0.2f;

        float t2 = (moveTime - moveStartTime) / moveCycle;
        float value2 = linePingpangCurve.Evaluate(t2) * movexDistance;
        Vector3 pos = initPostion;
        pos.y = initPostion.y + value;
        pos.x = initPostion.x + value2;
        target.transform.position = pos;

    }
    void MovAroundYFull()
    {
        // Spins a full turn per moveCycle regardless of moveTime: a cycle of 4 gives 90 degrees
        // per second about this object's up axis.
        float value = 360 / moveCycle;
            Vector3 aroundAxie = transform.up.normalized * value ;
            target.transform.Rotate(aroundAxie * Time.deltaTime, Space.World);
    }

    void MoveLineAngle45()
    {
        float t = (moveTime - moveStartTime) / moveCycle;
        // The same offset on x and y moves the target along a 45 degree diagonal.
        float value = linePingpangCurve.Evaluate(t) * movexDistance;
        Vector3 pos = initPostion;
        pos.x = initPostion.x + value;
        pos.y = initPostion.y + value;
        target.transform.position = pos;
    }

    void MoveHeartbeat()
    {
        Vector3 pos = initScale;
        float t = (moveTime - moveStartTime) / moveCycle;
        // Uses one curve sample for both the swell and a vertical lift of twice movexDistance
        // times the curve, so both peak together.
        float value = scaleCurve.Evaluate(t) * (1 - movexDistance);
        pos += new Vector3(value, value, value);

        target.transform.localScale = pos;

        Vector3 posOffset = initPostion;
        float valueOffset = scaleCurve.Evaluate(t) * movexDistance * 2;
        posOffset.y = posOffset.y + valueOffset;
        target.transform.position = posOffset;
    }

    void MoveStaggerXZ()
    {
        // Moves children exactly as MoveStagger does, along x only.
        float t = (moveTime - moveStartTime) / moveCycle;
        float value = staggerCurve.Evaluate(t) * movexDistance;

        for (int i = 0; i < target.transform.childCount; i++)
        {
            Vector3 pos = target.transform.GetChild(i).position;
            if (i % 2 == 0)
            {
                pos.x = initPostion.x + value;
            }
            else
            {
                pos.x = initPostion.x - value;
            }
            target.transform.GetChild(i).position = pos;
        }
    }
}
