/*
 * The shooting camera (scene object "CameraController"): it aims with the bow, follows the arrow in
 * flight, moves to the target once the arrow is over and shows whose turn it is. It is also where
 * the flow moves on: at the end of a turn display the shooter of the turn starts with a fresh aim
 * timer, after an arrow is over the controller's result and centering steps are scheduled, and once
 * the camera is back at the start the next round begins.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour {

	public Camera shootCamera;              //射击相机
	public float timeShooting;              //箭的飞行时间
	public bool isFollowArrow;              //相机是否跟随箭（完美射击）
	public bool isCameraToBridleMoving;     //相机在靶子前，需要回到射手处
	public bool isCameraBackStart;          //相机已开始回到射手处
	public bool isCameraGoAhead;            //相机已开始飞向靶子

	public float cameraToBridleSpeed;       //相机飞向靶子的速度（米/秒）
	protected float viewField;
	protected float aimView;
	protected float maxAimView;
	protected float timeTurnToPlayer;
	protected float turnShowTime;
	protected Vector3 startPos;
	protected Quaternion startRotation;
	protected Coroutine arrowOverProc;
	private GameControl control;

	/// <summary>
	/// Looks up the first GameControl in the scene on first use and caches it. While none exists,
	/// the search is repeated on every access.
	/// </summary>
	protected GameControl gameControl {
		get {
			if (control == null) {
				control = Object.FindObjectOfType<GameControl>();
			}
			return control;
		}
	}

	/// <summary>
	/// The start position and rotation recorded here are where ResetAimOffset, the course and rush
	/// reset and BackToShooter return to, so Init must run before any of them. The child lookup
	/// also finds an inactive camera.
	/// </summary>
	public void Init()
	{
		ReadConfData();
		if (shootCamera == null) {
			shootCamera = GetComponentInChildren<Camera>(true);
		}
		startPos = shootCamera.transform.position;
		startRotation = shootCamera.transform.rotation;
		ResetViewField();
		timeShooting = GameConfig.arrowFlyTime;
		ResetRoundParam();
	}

	public void ReadConfData()
	{
		viewField = GameConfig.viewOfShootCamare;
		aimView = GameConfig.aimViewOfShootCamare;
		maxAimView = GameConfig.maxAimView;
		timeTurnToPlayer = GameConfig.timeTurnToPlayer;
	}

	/// <summary>
	/// Only the rotation is restored; the position and field of view stay as they are.
	/// </summary>
	public void ResetShootCameraStartRatation(bool isReset)
	{
		if (isReset) {
			shootCamera.transform.rotation = startRotation;
		}
	}

	//相机回到当前射手的瞄准镜后面
	public void ResetShootCamera()
	{
		// Without a shooter or a sight the camera keeps its position, but its rotation, field of
		// view and round flags are still reset.
		ShooterManager shooter = gameControl.shooterManager;
		if (shooter != null && shooter.sight != null) {
			shootCamera.transform.position = shooter.sight.transform.position + GameConfig.distBtwSghtAndCame;
		}
		ResetAimOffset();
		ResetRoundParam();
	}

	//经典：换人时相机放到新射手处，看对方时稍微偏开
	public void ResetShootCameraPosForChangeTurn()
	{
		ShooterManager shooter = gameControl.shooterManager;
		// Your own shooter gets the usual offset behind the sight, and another player's shooter
		// gets the classic viewing offset. A shooter without a sight falls back to its own
		// position; shooterManager itself is not checked.
		Vector3 offset = shooter.isSelf ? GameConfig.distBtwSghtAndCame : GameConfig.ClassicViewOtherOffset;
		Vector3 pos = shooter.sight != null ? shooter.sight.transform.position : shooter.transform.position;
		shootCamera.transform.position = pos + offset;
	}

	public void ResetShootCameraPostionForCourseAndRush()
	{
		ResetAimOffset();
		shootCamera.transform.position = startPos;
	}

	public void ResetViewField()
	{
		shootCamera.fieldOfView = viewField;
	}

	//瞄准时相机拉近，开着放大道具时拉到最近
	public void AimViewField(bool isBoomin)
	{
		shootCamera.fieldOfView = isBoomin ? maxAimView : aimView;
	}

	public void ResetAimOffset()
	{
		shootCamera.transform.rotation = startRotation;
		ResetViewField();
	}

	/// <summary>
	/// Clearing isCameraBackStart lets GotoNextRound run again. A zero turnShowTime makes the next
	/// ShowPlayerTurn show the turn prompt.
	/// </summary>
	public void ResetRoundParam()
	{
		isFollowArrow = false;
		isCameraBackStart = false;
		isCameraGoAhead = false;
		turnShowTime = 0;
	}

	//箭以 velocity 射出时飞到靶面的时间
	public void CalShootingTime(Vector3 velocity)
	{
		// Only the z distance counts. For example, 30 m at a velocity.z of 60 gives 0.5 s. A
		// non-positive speed or distance, such as an arrow already past the target, falls back to
		// the configured flight time.
		float dist = gameControl.bridle.transform.position.z - gameControl.shooterManager.arrow.transform.position.z;
		timeShooting = velocity.z > 0 && dist > 0 ? dist / velocity.z : GameConfig.arrowFlyTime;
	}

	//完美射击放慢：飞行时间加倍，相机跟着箭飞
	public void SetShootingTimeWhenPerfect()
	{
		// Doubles whatever CalShootingTime produced, so it must come after that call and before
		// CalCameraToBridleSpeed for the camera speed to use the longer time.
		timeShooting *= 2.0f;
	}

	//相机看靶子的位置
	protected Vector3 GetViewPosOfBridle(GameObject bridle)
	{
		return bridle.transform.position + GameConfig.offsetViewAfterHitBridle;
	}

	//相机在箭飞行的时间内飞到靶前
	public void CalCameraToBridleSpeed()
	{
		Vector3 target = GetViewPosOfBridle(gameControl.bridle);
		// The speed is set so the camera arrives as the arrow does. For example, 20 m over 0.5 s
		// gives 40 m/s, which CamerShootForestProc then applies each frame.
		cameraToBridleSpeed = Vector3.Distance(shootCamera.transform.position, target) / timeShooting;
	}

	public void CalCameraToBridlePerfSpeed()
	{
		CalCameraToBridleSpeed();
		isFollowArrow = true;
	}

	public void CalCameraToClassicBridlePerfSpeed()
	{
		CalCameraToBridlePerfSpeed();
	}

	//射击预测和飞行中：相机飞向靶子
	public void CamerShootForestProc()
	{
		isCameraGoAhead = true;
		Vector3 target = GetViewPosOfBridle(gameControl.bridle);
		// Called each frame. MoveTowards never overshoots the target, and the target is recomputed
		// every frame, so a moving target is followed.
		shootCamera.transform.position = Vector3.MoveTowards(shootCamera.transform.position, target, cameraToBridleSpeed * Time.deltaTime);
	}

	//显示轮到谁：经典模式开始时弹出轮到谁的提示；展示 timeTurnToPlayer 秒后，本回合的射手开始，瞄准计时重新开始
	public void ShowPlayerTurn()
	{
		// Runs every frame while the turn is shown. A zero turnShowTime marks the first frame, so
		// the classic prompt appears once per turn.
		GameControl control = gameControl;
		ClassicControl classic = control as ClassicControl;
		if (turnShowTime == 0 && classic != null) {
			classic.classicUiManager.ShowPlayerTurn();
		}
		turnShowTime += Time.deltaTime;
		if (turnShowTime < timeTurnToPlayer) {
			return;
		}
		turnShowTime = 0;
		control.aimTime = 0;
		control.isTimeCritical = false;
		if (classic != null) {
			classic.isTurnPrepare = false;
			if (control.shooterManager.isSelf) {
				classic.classicUiManager.StartReflushAimTime();
			}
		}
		control.setShootStatus(control.shooterManager.isSelf ? ShootStatus.idle : ShootStatus.otherIdle);
	}

	public void ShowSinglePalyerTurn()
	{
		ShowPlayerTurn();
	}

	public void ShowClassicPalyerTurn()
	{
		ShowPlayerTurn();
	}

	//箭结束（射中、脱靶或撞到别的东西）：相机停在靶前，结果展示后进入回靶心，再往下走
	public void NoticeArrowOver()
	{
		isFollowArrow = false;
		isCameraToBridleMoving = true;
		// Stops an earlier ArrowOverProc so that two of them cannot each advance the shoot status.
		if (arrowOverProc != null) {
			StopCoroutine(arrowOverProc);
		}
		arrowOverProc = StartCoroutine(ArrowOverProc());
	}

	IEnumerator ArrowOverProc()
	{
		GameControl control = gameControl;
		// Remembers the result status and asks the controller for a delayed change, then waits
		// frames until the status differs. Only a move-to-centre status gets one more delayed
		// change; any other status ends the coroutine.
		ShootStatus resultStatus = control.getShootStatus();
		control.ChangeShootStatutsDelay();
		while (control.getShootStatus() == resultStatus) {
			yield return null;
		}
		ShootStatus status = control.getShootStatus();
		if (status == ShootStatus.moveToBridleCenter || status == ShootStatus.otherMoveToBridleCenter) {
			control.ChangeShootStatutsDelay();
		}
		arrowOverProc = null;
	}

	//下一轮：相机回到射手处，然后开始下一轮
	public void GotoNextRound()
	{
		// Per-frame callers may call this repeatedly; the flag keeps only one BackToShooter
		// running until ResetRoundParam clears it.
		if (isCameraBackStart) {
			return;
		}
		isCameraBackStart = true;
		StartCoroutine(BackToShooter());
	}

	IEnumerator BackToShooter()
	{
		Vector3 from = shootCamera.transform.position;
		float time = 0;
		// Lerps from where the camera was when the call came back to startPos. On the last frame
		// time/T can exceed 1, and Lerp clamps it, so the camera ends exactly at startPos before
		// the controller resets it, starts the next round and changes status, in that order.
		while (time < GameConfig.timeCameraMoveToSight) {
			time += Time.deltaTime;
			shootCamera.transform.position = Vector3.Lerp(from, startPos, time / GameConfig.timeCameraMoveToSight);
			yield return null;
		}
		isCameraToBridleMoving = false;
		GameControl control = gameControl;
		control.ResetShootCameraPostion();
		control.gotoNextRound();
		control.ChangeShootStatutsDelay();
	}
}
