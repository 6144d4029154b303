/*
 * Handles arrows that hit scenery outside the target lane, such as the ground or the backdrop. On
 * a hit from an Arrow-tagged object it plays a sound, stops and shakes the arrow, parents the
 * arrow to this object and turns off its physics. If the controller reports the shot as still
 * outside the targets, HitOtherBeforeOutTargets scores the miss for the shooter and releases the
 * camera.
 */
using UnityEngine;

/// <summary>
/// 其他碰撞物体管理者（如靶心等）
/// </summary>
public class OtherColliderManager : MonoBehaviour
{
    public GameControl gameControl = null;
    /// <summary>
    /// These static fields are shared by every instance, and each Start overwrites them.
    /// </summary>
    private static BridleManager bridleManager = null;
    public bool isGround = false;
    private static GameSenceInitor senceInitor = null;
	
	// Use this for initialization
	void Start () 
	{
        senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        gameControl = senceInitor.gameController.GetComponent<GameControl>();

        ResetBridleManager();
	}

    /// <summary>
    /// Must run after the current lane changes so that misses check the right lane. It also needs
    /// senceInitor to be set, which happens only after some instance has run Start.
    /// </summary>
    public static void ResetBridleManager()
    {
        bridleManager = senceInitor.GetCurBridle().transform.GetComponent<BridleManager>();
    }
	
	void OnCollisionEnter(Collision e)
	{
		// Once the arrow has entered the lane, the lane handles it, so scenery hits are ignored.
		if (gameControl.isEnterBridle)
		{
			return;
		}

		if (e.gameObject.tag.CompareTo ("Arrow") == 0)
		{
            //播放音效
            if (isGround)
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.hitGround);
            }
            else
            {
                MusicManager.PlaySound("sound/ArrowImpactTarget");
            }

            e.gameObject.GetComponent<ArrowObj>().StopRotaion();
            e.gameObject.GetComponent<ArrowObj>().BeginShake();
			
			e.gameObject.transform.SetParent (this.transform);
			
            Rigidbody tempRigidbody = e.gameObject.GetComponent<Rigidbody>();
			// Putting the body to sleep and turning off collision detection keeps the arrow stuck
			// here and stops further collision events from it.
			tempRigidbody.Sleep();
			tempRigidbody.detectCollisions = false;

            bool isSelf = gameControl.IsSelf(e.gameObject.GetComponent<ArrowObj>().shooterIdx);

			//有可能在目标移出之前打到背景,这时需要特殊处理
			if (gameControl.IsShootingAndOutTarget(true))
			{
				HitOtherBeforeOutTargets(e.gameObject, isSelf);
			}
        }
	}

	/// <summary>
	/// 碰到背景
	/// </summary>
	void HitOtherBeforeOutTargets(GameObject arrow, bool isSelf)
	{
		if(isSelf)
		{
			// When the shooter's own arrow misses after a special target was hit, it takes a
			// separate path with no miss sound and no -1 point display.
			if(bridleManager.movement.GetComponent<TargetMovement>().IsSpecialTarget())
			{
                gameControl.SelfHitCollisionAfterHitSpecial();
			}
			else
			{
                MusicManager.PlaySoundWithEvent(SoundEvent.missTarget);
                gameControl.SelfHitCollision();
				gameControl.GetGameUi().showPoint (-1, false);
			}
		}
		else
		{
            gameControl.OtherHitCollision();
		}

        gameControl.HideArrowEffect(isSelf, arrow);
        // Clearing isEnterBridle and notifying the camera ends the shot for either shooter.
        gameControl.isEnterBridle = false;
		gameControl.cameraManager.NoticeArrowOver ();
	}
}
