/*
 * The target face: the component on the child "bridle" of each target prefab. It places the target
 * at the distance of the current level, classic round or rush stage, knows which shooters aim at
 * it, scores an arrow by its distance from the centre and hands the result to the controller.
 * Rings are GameConfig.radiusPerRing wide: the centre scores 11 points of precision, each ring
 * outwards one less, and past the tenth ring the arrow is off the face.
 */
using UnityEngine;
using System.Collections;

public class BridleManager : MonoBehaviour {

	public GameObject movement;         //带 TargetMovement 的靶子物体
	public GameObject bridleFrame;      //靶架
	public GameObject gameController;
	public GameControl gameControl;
	public float distBridle;            //靶子距离
	public bool isLifeOver;             //多靶时本靶寿命结束
	public int hitCount;                //被射中的次数
	protected ArrayList shooters;       //射这个靶子的选手
	protected bool isVibrating;

	void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
		shooters = new ArrayList();
		bridleFrame = transform.parent.gameObject;
		GameSenceInitor senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
		gameController = senceInitor.gameController;
		gameControl = gameController.GetComponent<GameControl>();
		isVibrating = false;
		hitCount = 0;
	}

	//发奖
	protected void SetPrize(int giftCount)
	{
		if (GameDataManager.gameMode == GameMode.drawPrize)
		{
			gameControl.gameDrawPrize.Init(giftCount, gameControl);
		}
	}

	//训练、任务：第 index 个靶子的距离
	public void InitBridleDist(int index)
	{
		GameLevData gameLevData = GameDataManager.GetGameLevData();
		SetBridleDist(gameLevData.distBridle + gameLevData.bridleDistAdd * index, 0);
	}

	public void InitBridleDistCourse()
	{
		SetBridleDist(10.0f, 0);
	}

	//经典：第 shooterIdx 个选手的靶子
	public void ResetClassicBridleDist(int shooterIdx)
	{
		SetBridleDist(ClassicDataManager.GetCurRoundClassicData().distBridle, shooterIdx);
	}

	public void ResetRushBridleDist()
	{
		SetBridleDist(RushDataManager.GetCurRushData().distBridle, 0);
	}

	//把靶子放在选手前方 dist 米处
	protected void SetBridleDist(float dist, int shooterIdx)
	{
		if (movement == null)
		{
			movement = transform.parent.gameObject;
		}
		distBridle = dist;
		GameSenceInitor senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
		Vector3 shooterPos = senceInitor.shooters.Count > shooterIdx ? senceInitor.GetShooter(shooterIdx).transform.position : Vector3.zero;
		Vector3 pos = movement.transform.position;
		pos.x = shooterPos.x;
		pos.z = shooterPos.z + dist;
		movement.transform.position = pos;
	}

	public void AddShooter(int shooterIdx)
	{
		if (shooters == null)
		{
			shooters = new ArrayList();
		}
		shooters.Add(shooterIdx);
	}

	public Vector3 GetBridleCenterPos()
	{
		return transform.position;
	}

	public bool IsPlayerHitRightTarget(GameObject arrow)
	{
		return shooters.Contains(arrow.GetComponent<ArrowObj>().shooterIdx);
	}

	//离靶心 distance 米的精确得分：靶心 11，每环减 1，脱靶为 0
	public float CalPrecisionScore(float distance)
	{
		return Mathf.Max(0, 11 - distance / GameConfig.radiusPerRing);
	}

	//计入的环数：1 到 10
	public static int GetRingScore(float precisionScore)
	{
		return precisionScore < 1 ? 0 : Mathf.Min(10, Mathf.FloorToInt(precisionScore));
	}

	//显示的环数：射中靶心为 11
	public static int GetRealScore(float precisionScore)
	{
		return precisionScore >= GameConfig.minBullEye ? 11 : GetRingScore(precisionScore);
	}

	public void OnCollisionEnter(Collision e)
	{
		if (e.gameObject.tag.CompareTo("Arrow") != 0)
		{
			return;
		}
		GameObject arrow = e.gameObject;
		Vector3 hitPos = e.contacts.Length > 0 ? e.contacts[0].point : arrow.transform.position;
		Vector3 offset = hitPos - GetBridleCenterPos();
		offset.z = 0;
		float distWithCenter = offset.magnitude;
		float precisionScore = CalPrecisionScore(distWithCenter);

		//箭钉在靶上
		arrow.GetComponent<ArrowObj>().BeginShake();
		arrow.transform.SetParent(transform);
		Rigidbody body = arrow.GetComponent<Rigidbody>();
		body.Sleep();
		body.detectCollisions = false;

		int score = GetRingScore(precisionScore);
		int realScore = GetRealScore(precisionScore);
		if (gameControl.IsSelf(arrow.GetComponent<ArrowObj>().shooterIdx))
		{
			gameControl.SelfHitBridlePorc(score, realScore, distWithCenter, precisionScore);
		}
		else
		{
			gameControl.OtherHitBridlePorc(score, realScore, distWithCenter, precisionScore);
		}
	}
}
