/*
 * A balloon that, when a collider tagged Arrow enters its trigger, plays the hit sound, bursts and
 * reports one hit to the GameControl given through Init. Init must be called before any hit.
 */
using UnityEngine;

public class BalloonTargets : MonoBehaviour
{
	
	private GameControl gameControl;

    public void Init(GameControl gamecontrol)
	{
	    //设置
	    gameControl = gamecontrol;
	}
    public void OnTriggerEnter(Collider collider)
    {
        if (  collider.gameObject.tag.CompareTo("Arrow") == 0 ) 
        {
			MusicManager.PlaySoundWithEvent(SoundEvent.hitBalloon);
			ShowHit();

			gameControl.HitBallonTargetProc(1);
		}
        
    }
    /// <summary>
    /// The bomb child is detached with its world position kept, so its effect can outlive the
    /// balloon, which is hidden at once and destroyed after 1 s.
    /// </summary>
    protected void ShowHit()
    {
        //显示爆炸
        GameObject bomb = transform.Find("bomb").gameObject;
        Vector3 bombPos = bomb.transform.position;
        bomb.transform.SetParent(null, false);
        bomb.transform.position = bombPos;
        gameControl.ShowParticle(bomb);
		this.gameObject.SetActive(false);
        Object.Destroy(this.gameObject, 1.0f);
    }
}
