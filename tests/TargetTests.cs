/*
 * Builds game scenes by hand and checks target behaviour: ring scoring by distance, target
 * placement, arrows pinned on hit and credited to the side that shot them, and the gift table of
 * the prize game. The hand-made initialiser and controller subclasses empty their engine messages,
 * so nothing runs except what a test calls. The recording classes collect hits as strings and
 * shown prizes as PrizeInfo entries. CreateScene wires a controller into a scene initialiser with
 * one shooter, and CreateTarget puts a target component on a bridle child with optional place
 * children.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scene's objects, made by hand in place of the scene file: no controller prefab is loaded.
public class HandMadeSenceInit : GameSenceInitor
{
	void Awake() { }
}

// A controller that records what the target hands it.
public class RecordingControl : GameControl
{
	/// <summary>
	/// Each hit is stored as self or other, followed by its score and real score, for example self
	/// 8 8.
	/// </summary>
	public readonly List<string> hits = new List<string>();
	void Awake() { }
	void Start() { }
	void Update() { }
	/// <summary>
	/// Only player 0 is the local side, so arrows with shooterIdx 0 reach SelfHitBridlePorc and all
	/// others reach OtherHitBridlePorc.
	/// </summary>
	public override bool IsSelf(int playerIndex) { return playerIndex == 0; }
	public override void SelfHitBridlePorc(int score, int realScore, float distWithCenter = 0, float precisionScore = 0)
	{
		hits.Add("self " + score + " " + realScore);
	}
	public override void OtherHitBridlePorc(int score, int realScore, float distWithCenter = 0, float precisionScore = 0)
	{
		hits.Add("other " + score + " " + realScore);
	}
}

// The prize game's controller and screen, their scene parts made by hand; the screen records the prizes shown
// (PrizeTests uses it as the game screen of its draws).
public class HandMadePrizeControl : PrizeDrawControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
}

public class RecordingPrizeUi : PrizeUiManager
{
	public readonly List<PrizeInfo> shown = new List<PrizeInfo>();
	void Awake() { }
	void Start() { }
	void Update() { }
	public override void ShowPrize(PrizeInfo prizeInfo) { shown.Add(prizeInfo); }
	/// <summary>
	/// A null entry marks a draw that showed no prize.
	/// </summary>
	public override void ShowNoPrize() { shown.Add(null); }
}

public class TargetTests
{
	static RecordingControl CreateScene()
	{
		return CreateScene<RecordingControl>();
	}

	static T CreateScene<T>() where T : GameControl
	{
		GameObject controllerObj = new GameObject("GameController");
		T control = controllerObj.AddComponent<T>();
		GameSenceInitor senceInit = new GameObject("SenceInit").AddComponent<HandMadeSenceInit>();
		senceInit.gameController = controllerObj;
		senceInit.shooters = new List<GameObject> { new GameObject("shooter0") };
		senceInit.listBridleFrame = new List<GameObject>();
		return control;
	}

	static T CreateTarget<T>(string name, int places = 0) where T : BridleManager
	{
		GameObject root = new GameObject(name);
		GameObject bridle = new GameObject("bridle");
		bridle.transform.SetParent(root.transform, false);
		// Creates place0 up to placeN-1 under the bridle; the gift table test asks for three, and
		// plain targets ask for none.
		for (int i = 0; i < places; i++)
		{
			new GameObject("place" + i).transform.SetParent(bridle.transform, false);
		}
		return bridle.AddComponent<T>();
	}

	static GameObject Arrow(int shooterIdx, Vector3 at)
	{
		// Arrows carry the Arrow tag and an ArrowObj with the shooter index, which decides the
		// side a hit is credited to.
		GameObject arrow = new GameObject("arrow", typeof(Rigidbody), typeof(CapsuleCollider)) { tag = "Arrow" };
		arrow.AddComponent<ArrowObj>().shooterIdx = shooterIdx;
		arrow.GetComponent<ArrowObj>().curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
		arrow.transform.position = at;
		return arrow;
	}

	[Fact]
	public void AShotScoresByItsDistanceFromTheCentre()
	{
		World.Load();
		CreateScene();
		BridleManager target = CreateTarget<BridleManager>("StandBridle");
		float ring = GameConfig.radiusPerRing;

		// At distance 0 the precision score is 11. The ring score caps at 10, while the real score
		// keeps 11 for the bull's eye.
		float centre = target.CalPrecisionScore(0);
		Assert.Equal(11f, centre, 3);
		Assert.Equal(10, BridleManager.GetRingScore(centre));
		Assert.Equal(11, BridleManager.GetRealScore(centre));          // bull's eye

		// One and a half ring widths out lands in the second ring, which scores 9 on both scales.
		float secondRing = target.CalPrecisionScore(ring * 1.5f);
		Assert.Equal(9, BridleManager.GetRingScore(secondRing));
		Assert.Equal(9, BridleManager.GetRealScore(secondRing));

		float edge = target.CalPrecisionScore(ring * 10);               // outer edge of the tenth ring
		Assert.Equal(1, BridleManager.GetRingScore(edge));

		// Half a ring beyond the tenth ring scores 0, and a precision that is not above 1 counts
		// as a miss.
		float off = target.CalPrecisionScore(ring * 10.5f);
		Assert.Equal(0, BridleManager.GetRingScore(off));
		Assert.False(off > 1);                                            // GameControl.IsHitBridle
	}

	[Fact]
	public void ATargetIsPlacedAtTheLevelsDistanceFromTheShooter()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.train;
		GameDataManager.curTrainLevel = 2;
		CreateScene();
		BridleManager second = CreateTarget<BridleManager>("StandBridle");

		// The target is placed at training level 2's distance plus its added distance, and its
		// centre's z equals that distance.
		second.InitBridleDist(1);

		GameLevData lev = GameDataManager.GetGameLevData();
		Assert.Equal(lev.distBridle + lev.bridleDistAdd, second.distBridle, 3);
		Assert.Equal(second.distBridle, second.GetBridleCenterPos().z, 3);
	}

	[Fact]
	public void AnArrowOnTheFaceIsPinnedAndHandedToTheSideThatShotIt()
	{
		World.Load();
		RecordingControl control = CreateScene();
		BridleManager target = CreateTarget<BridleManager>("StandBridle");
		target.AddShooter(0);
		float ring = GameConfig.radiusPerRing;

		GameObject own = Arrow(0, Vector3.zero);
		// Arrow 0 hits 2.5 ring widths out and scores 8. Arrow 1 hits the centre for a 10 ring and
		// an 11 real score, and is credited as other.
		Collision hit = new Collision { gameObject = own, contacts = new[] { new ContactPoint { point = new Vector3(ring * 2.5f, 0, 0) } } };
		target.OnCollisionEnter(hit);
		GameObject other = Arrow(1, Vector3.zero);
		target.OnCollisionEnter(new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = Vector3.zero } } });

		Assert.Equal(new[] { "self 8 8", "other 10 11" }, control.hits);
		// The player's own arrow becomes a child of the target and stops detecting collisions, and
		// only that arrow counts as hitting the right target.
		Assert.Equal(target.transform, own.transform.parent);
		Assert.False(own.GetComponent<Rigidbody>().detectCollisions);
		Assert.True(target.IsPlayerHitRightTarget(own));
		Assert.False(target.IsPlayerHitRightTarget(other));
	}

	[Fact]
	public void AHitGiftLeavesTheTablePaysAPrizeAndCountsTheWin()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.drawPrize;
		PrizeDataManager.drawPrizeCount = 2;
		// A draw count of 2 before the reset makes this the third draw, which uses the gift table.
		PrizeDataManager.ResetPrizeGameData();                       // the third draw: the gift table
		Assert.Equal(TargetType.gift, GameDataManager.GetBridleType());
		HandMadePrizeControl control = CreateScene<HandMadePrizeControl>();
		RecordingPrizeUi prizeUi = new GameObject("PrizeUiController").AddComponent<RecordingPrizeUi>();
		control.prizeUiManager = prizeUi;
		control.gameDrawPrize = new GameObject("GameDrawPrize").AddComponent<GameDrawPrize>();
		// Disabled objects are registered under the gift prefab paths, so the table can build its
		// gifts from them.
		foreach (string box in new[] { "blueGiftbox", "purpleGiftBox", "redGiftBox" })
		{
			GameObject prefab = new GameObject(box);
			prefab.SetActive(false);
			Resources.prefabs[ResourceManager.pathGamePref + "target/" + box] = prefab;
		}
		GiftTargetGroup table = CreateTarget<GiftTargetGroup>("lipinggroup", 3);
		control.bridleManager = table;
		// One frame lets the table place a gift on each of its three places.
		Engine.Frame();
		Assert.Equal(3, table.GetGiftCountOnTheTable());
		Assert.Equal(3, control.gameDrawPrize.lefGiftCount);
		// The ring score is cleared so that the gift's score is the only value set.
		RingsManager.curRing = 0;

		GiftTarget purple = table.transform.GetChild(1).GetComponentInChildren<GiftTarget>();
		purple.OnTriggerEnter(Arrow(0, Vector3.zero).GetComponent<Collider>());
		purple.OnTriggerEnter(Arrow(0, Vector3.zero).GetComponent<Collider>());   // already off the table

		Assert.Equal(2, table.GetGiftCountOnTheTable());
		Assert.Equal(GiftTargetGroup.giftScore, RingsManager.curRing);
		Assert.Equal(1, table.hitCount);
		// Once purple has left the table, ChangeGift no longer picks it.
		Assert.NotEqual(GiftTargetType.purple, table.ChangeGift());
		Assert.Equal(AwardType.equip, prizeUi.shown[0].awardType);          // the first win: a special equipment
		Assert.Equal(1, EquipDataManager.GetEquipData(prizeUi.shown[0].id).isSpec);
		Assert.True(EquipDataManager.IsOwnedEquip(prizeUi.shown[0].id));
		Assert.Equal(1, PrizeDataManager.winPrizeCount);

		// Hitting the blue gift leaves one gift on the table. The second win is forced rather than
		// a first win, giving two wins and two recorded prizes.
		table.transform.GetChild(0).GetComponentInChildren<GiftTarget>().OnTriggerEnter(Arrow(0, Vector3.zero).GetComponent<Collider>());

		Assert.Equal(2, control.gameDrawPrize.winCount);                    // one gift left: a forced, not a first, win
		Assert.Equal(2, PrizeDataManager.winPrizeCount);
		Assert.Equal(2, PrizeDataManager.GetPrizeCount());
	}
}
