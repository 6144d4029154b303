/*
 * Handles arrows that collide with a target's frame. It flags the player's own arrow when that
 * arrow was not on the right target. When GameControl reports a hit, the collision goes to
 * BridleManager. Otherwise the arrow is pinned to the frame and the shot ends as a miss.
 */
using UnityEngine;

public class TargetFrameCollider : MonoBehaviour
{
    public GameControl gameControl;
    public BridleManager bridleManager;
    private GameSenceInitor senceInitor;
    private void Start()
    {
        senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        // Replaces any gameControl set in the inspector with the one found through the SenceInit
        // object.
        gameControl = senceInitor.gameController.GetComponent<GameControl>();
    }

    void OnCollisionEnter(Collision e)
    {
        // CompareTo returns 0 only for the exact tag string "Arrow".
        if (e.gameObject.tag.CompareTo("Arrow") == 0)
        {
            Debug.Log("Arrow hit some target frame!");
            bool isSelf = gameControl.IsSelf(e.gameObject.GetComponent<ArrowObj>().shooterIdx);

            if (isSelf)
            {
                if (!bridleManager.IsPlayerHitRightTarget(e.gameObject))
                {
                    gameControl.SetPlayerHitWrongTarget();
                }
            }

            if (gameControl.IsHitBridle())
            {

                bridleManager.OnCollisionEnter(e);

            }
            else
            {
                HitOtherBeforeOutTargets(e.gameObject, isSelf);
            }
        }
    }
    
    void HitOtherBeforeOutTargets(GameObject arrow, bool isSelf)
    {
        HitBridleFrameSound();
        arrow.GetComponent<ArrowObj>().BeginShake();
        // Parenting makes the arrow move with the frame; sleeping the body and disabling
        // collisions keep it stuck without raising further hits.
        arrow.gameObject.transform.SetParent(transform);
        Rigidbody body = arrow.gameObject.GetComponent<Rigidbody>();
        body.Sleep();
        body.detectCollisions = false;


        if (isSelf)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.missTarget);
            gameControl.SelfHitCollision();

            gameControl.GetGameUi().showPoint(-1);
        }
        else
        {
            gameControl.OtherHitCollision();
        }

        gameControl.HideArrowEffect(isSelf, arrow);
        gameControl.isEnterBridle = false;
        gameControl.cameraManager.NoticeArrowOver();
    }

    void HitBridleFrameSound()
    {
        MusicManager.PlaySound("sound/ArrowImpactTarget");
    }

}
