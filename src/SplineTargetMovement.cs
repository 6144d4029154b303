/*
 * Drives a target along a spline through splineAnimator instead of the base x-offset curve. Its
 * parameters come from the current game mode's data, and pause, stop and resume calls are passed
 * on to the animator. After a forced stop, the ease back interpolates the animator's passed time
 * rather than a position. It runs from the value saved by PauseMoveWaitRestore to one predicted
 * GameConfig.rushBridleRestoreTime ahead.
 */
using UnityEngine;

public class SplineTargetMovement:TargetMovement
{
    public AcherySpineAnimator splineAnimator;

    /// <summary>
    /// Unlike the base Start, this records no initPostion, because position here comes from
    /// splineAnimator.
    /// </summary>
    private void Start()
    {
        InitTargetMoveParam();
        ResetMoveTime();
    }

    protected override void InitTargetMoveParam()
    {
        if (GameDataManager.gameMode == GameMode.train || GameDataManager.gameMode == GameMode.mission 
            || GameDataManager.gameMode==GameMode.drawPrize)
        {
            GameLevData gameLevData = GameDataManager.GetGameLevData();
            movenType = gameLevData.bridleMoveType;
            moveCycle = gameLevData.bridleMoveCycle;
        }
        else if (GameDataManager.gameMode == GameMode.classicsolo)
        {
            ClassicSoloData classicData = ClassicDataManager.GetCurClassicData();
            movenType = classicData.bridleMoveType;
            moveCycle = classicData.bridleMoveCycle;

        }
        else if (GameDataManager.gameMode == GameMode.rush)
        {
            RushData rushData = RushDataManager.GetCurRushData();
            movenType = rushData.bridleMoveType;
            moveCycle = rushData.bridleMoveCycle;
        }

        // One pass of the path takes moveCycle seconds, so a cycle of 10 gives speed 0.1; modes
        // not matched above keep the inspector moveCycle.
        splineAnimator.speed = 1.0f / moveCycle;
        isSplineTarget = true;
        splineAnimator.InitParam();

        isStartRestoreBridle = false;
    }

    private float passTimeWhenRestore;
    
    private float passTimeWhenStop;

    public override void PauseMoveWaitRestore()
    {
        splineAnimator.Stop();
        // This is the start value of the Lerp in MoveBrildeToRestore, so it must be saved before
        // the restore begins.
        passTimeWhenStop = splineAnimator.passedTime;
    }

    public override void RestoreMove()
    {
        splineAnimator.Restroe();
    }

    public override bool isPauseWaitRestore()
    {
        return splineAnimator.IsStop();
    }

    public override void PauseMove()
    {
        splineAnimator.Pause();
    }

    public override void ResumeMove()
    {
        splineAnimator.Resume();
    }
    
   
    public override void MoveBrildeToRestore()
    {
        if (!isStartRestoreBridle)
        {
            isStartRestoreBridle = true;
            bridelRestotreLastTime = 0.0f;
           
            passTimeWhenRestore = GetPredictionPassTime(GameConfig.rushBridleRestoreTime);
        }

        bridelRestotreLastTime += Time.deltaTime;

        if (bridelRestotreLastTime > GameConfig.rushBridleRestoreTime)
        {
            bridelRestotreLastTime = GameConfig.rushBridleRestoreTime;
            RestoreBrildeMove();
        }

        // On the frame the timer is clamped the ratio is exactly 1, so the last step lands on the
        // predicted passed time before regular motion resumes.
        float newPassTime =Mathf.Lerp(passTimeWhenStop, passTimeWhenRestore, bridelRestotreLastTime / GameConfig.rushBridleRestoreTime);
        splineAnimator.MakeMove(newPassTime);

    }

    public float GetPredictionPassTime(float predictionTime)
    {
       // Example: passedTime 0.3, a prediction of 2 seconds and speed 0.1 give 0.3 + 0.2 = 0.5.
       return splineAnimator.passedTime + predictionTime * splineAnimator.speed;
    }


}
