/*
 * Handles one bottle target. When a collider tagged Arrow enters, it plays the hit effect and
 * removes itself. It then either scores through GameControl or shows the error flag, depending on
 * whether its color matches the indicated one. In every case it frees its slot in the owning
 * BottleTargetGroup.
 */
using UnityEngine;

public class BottleTarget : MonoBehaviour 
{
    GameControl gameControl;
    BottleTargetGroup bottleGroup;
    int score = 1;
    int scoreType = 1;
    //1=Red,2=Yellow,3=White
    BottleTargetType colorType = BottleTargetType.red;
    float[] scale = new float[]{ 1.0f, 0.75f, 0.5f };
    int[] scoreArray = new int[3] {3,6,9};
    int posInGroup = -1;

    public void Init(GameControl gamecontrol, BottleTargetGroup group, BottleTargetType colType, int sctype = 1, int pos = -1)
    {
        // An out-of-range size type falls back to 1. Size type 2 gives score 6 and scale 0.75,
        // applied to the parent container rather than the bottle.
        if (sctype < 1 || sctype > scale.Length)
        {
            sctype = 1;
        }
        gameControl = gamecontrol;
        bottleGroup = group;
        scoreType = sctype;
        colorType = colType;
        score = scoreArray[scoreType - 1];
        transform.parent.localScale = new Vector3(scale[scoreType - 1], scale[scoreType - 1], scale[scoreType - 1]);
        posInGroup = pos;
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag.CompareTo("Arrow") == 0)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.hitBoli);
            ShowHit();
            if(IsHitRightGift())
            {
                gameControl.HitBottleTargetProc(score);
                GameLevTargetManager.CheckHitColorBottle((int)colorType);
            }
            else
            {
            	gameControl.GetGameUi().ShowHitErrorBottle();
            }
			// The slot is freed whether the hit was right or wrong, so the group's empty check
			// counts it either way.
			bottleGroup.RemoveGiftAtPos(posInGroup);
			Debug.LogWarning("OnTriggerEnter, pos="+posInGroup);
        }
    }

    protected void ShowHit()
    {
        GameObject hit = transform.Find("hit").gameObject;
        Vector3 point = hit.transform.position;
        // Detaching the hit child with its world position kept lets the effect outlive this
        // object, which hides now and is destroyed after 1 s.
        hit.transform.SetParent(null, false);
        hit.transform.position = point;

		gameControl.ShowParticle(hit);
		gameObject.SetActive(false);
		GameObject.Destroy(gameObject, 1);
    }

    bool IsHitRightGift()
    {
        SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.bottlePlat, GameDataManager.GetGameLevData().specId);
        // Levels without indication accept every color.
        if (targetData.indicate == 0)
        {
            return true;
        }
        if (gameControl.GetGameUi().bottleChange.curIndicateType == (int)colorType)
        {
            return true;
        }
        return false;
    }


}
