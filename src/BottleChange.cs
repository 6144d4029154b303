/*
 * Drives the color indicator and the timed bottle reshuffle for bottle levels, using settings from
 * the level's special target data. Start reads both settings. If neither applies, the object
 * deactivates. Otherwise it starts self-rescheduling coroutines. One picks a random color into
 * curIndicateType and shows its sprite. The other asks the BottleTargetGroup bridle manager to
 * replace its bottles. Both loops act only while the target movement is timing and not
 * force-stopped. If that does not hold, they poll again every 0.5 s. BottleTarget reads
 * curIndicateType to judge whether a hit was correct.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class BottleChange : MonoBehaviour  {

	float indicateInterval = 3;
	float changeInterval = 3;
	GameControl gameControl;
	GameObject change;
	Image imgGift;
	Image errorFlag;


    /// <summary>
    /// Color the player must hit, 1 to 3 once set and 0 before the first change; BottleTarget
    /// compares hits against it.
    /// </summary>
    public bool isChange = false;
    public bool isIndicate = false;
    public int curIndicateType = 0;
    public GameObject followProm;
    public GameUiBaseManager gameUiManager;

	// Use this for initialization
	void Start () {


        // These checks also store indicateInterval and changeInterval, so they must run before any
        // coroutine is started.
        isIndicate = CheckOpenIndicate();
        isChange = CheckChange();

        // Deactivation happens before the child lookups, so change, imgGift and errorFlag stay
        // unset in that case.
        if (!isChange && !isIndicate)
        {
            gameObject.SetActive(false);
            return;
        }

		gameControl = gameUiManager.gameControl;
		change = transform.Find("btmGift").Find("change").gameObject;
		imgGift = transform.Find("btmGift").Find("imgGift").GetComponent<Image>();
		errorFlag = transform.Find("btmGift").Find("errorFlag").GetComponent<Image>();

		if(isIndicate)
        {
			// isChangeSelf is fixed here from the interval just read. With an interval of 0 or
			// less, the indicator changes once after 1.5 s and never repeats.
			StartCoroutine(ChangeBottleIndicateDelay(1.5f,IsIndicateChangeSelf()));
            if (followProm != null)
            {
                StartCoroutine(PromFollowMe(2));
            }
		}
        else 
        {
            transform.Find("btmGift").gameObject.SetActive(false);
            followProm.gameObject.SetActive(false);
        }


		if (isChange)
        {
            StartCoroutine(ChangeBottleDelay(1));
        }
	}

	bool CheckChange()
	{
		if(GameDataManager.GetGameLevData().bridleMoveType == TargetType.bottleMXN)
		{
			SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.bottleMXN,GameDataManager.GetGameLevData().specId);

			if(targetData.isChange == 1)
			{
				changeInterval = targetData.changeInterval;
				// Shorter intervals are raised to 1 second, so a configured 0.2 becomes 1.
				if(changeInterval<1)
				{
					changeInterval = 1;
				}
				return true;
			}
		}
		return false;
	}

	bool CheckOpenIndicate()
	{
		if(GameDataManager.GetGameLevData().bridleMoveType != TargetType.bottleMXN)
		{
			return false;
		}
		
		SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.bottleMXN,GameDataManager.GetGameLevData().specId);
		if(targetData.indicate == 0)
		{
			return false;
		}
		indicateInterval = targetData.indicateInterval;
		return true;
	}


	public bool IsIndicateChangeSelf()
	{
		return indicateInterval>0;
	}

	public IEnumerator ChangeBottleIndicateDelay(float delay, bool isChangeSelf=false)
    {
        yield return new WaitForSeconds(delay);
        if (isChangeSelf) 
        {
			ChangeIndicateSelf();
		}
		else
		{
			ChangeBottleIndicate();
		}
    }

	//自己换色
	void ChangeIndicateSelf()
	{
		bool isOk = false;
		// Swaps only while the round timer runs and the movement is not force-stopped. Otherwise
		// it polls again every 0.5 s and resumes the indicateInterval cycle once the condition
		// holds.
		if (gameControl.bridleManager.movement.GetComponent<TargetMovement>().isTiming && !gameControl.bridleManager.movement.GetComponent<TargetMovement>().isStopForce)
		{
			ChangeBottleIndicate();
			StartCoroutine(ChangeBottleIndicateDelay(indicateInterval, true));
			isOk = true;
		}

		if (!isOk) 
		{
			StartCoroutine(ChangeBottleIndicateDelay(0.5f, true));
		}
	}


	void ChangeBottleIndicate()
	{
		// The integer Random.Range excludes its upper bound, so this picks 1, 2 or 3, matching the
		// red, yellow and white bottle types.
		curIndicateType = Random.Range(1, 4);
        string path = UIBaseManager.GetUiSpritePath(SpecicalTargetsData.GetBottleName((BottleTargetType)curIndicateType));
		change.gameObject.SetActive(true);
		StartCoroutine(UIBaseManager.HideObjDelay(1.5f, change));
		// The gift image hides now and reappears with the new sprite 0.15 s later, while the
		// change effect stays up for 1.5 s.
		imgGift.gameObject.SetActive(false);
        StartCoroutine(ShowIndicateChange(path, 0.15f));
    }


    IEnumerator ShowIndicateChange(string path,float delay)
    {
        yield return new WaitForSeconds(delay);
        MusicManager.PlaySoundWithEvent(SoundEvent.changegift);
        imgGift.gameObject.SetActive(true);
        imgGift.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    public void ShowHitErrorBottle()
    {
		errorFlag.gameObject.SetActive (true);
		StartCoroutine(UIBaseManager.HideObjDelay(1.5f, errorFlag.gameObject));
	}


	IEnumerator ChangeBottleDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Once the game has finished, the recursion ends and no further reshuffles are scheduled.
        if (gameControl.isAfterFinish == false)
        {
           	bool isOk = false;
        	if (gameControl.bridleManager.movement.GetComponent<TargetMovement>().isTiming && !gameControl.bridleManager.movement.GetComponent<TargetMovement>().isStopForce)
        	{
				// The cast requires the level's bridle manager to be a BottleTargetGroup.
				BottleTargetGroup bridle = (BottleTargetGroup)gameControl.bridleManager;
				bridle.ChangeBottle();
				StartCoroutine(ChangeBottleDelay(changeInterval));
				isOk = true;
			}

			if (!isOk) 
			{
				StartCoroutine(ChangeBottleDelay(0.5f));
			}
        }
    }

    public void ShowHitErrorGift()
    {
		errorFlag.gameObject.SetActive (true);
		StartCoroutine(UIBaseManager.HideObjDelay(1.5f, errorFlag.gameObject));

		transform.Find("imgProm").gameObject.SetActive (true);
		StartCoroutine(UIBaseManager.HideObjDelay(1.5f, transform.Find("imgProm").gameObject));

		Tween scaleUp = transform.GetComponent<Image>().rectTransform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.3f);
		Tween scaleDown = transform.GetComponent<Image>().rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
		Sequence scaleSequence = DOTween.Sequence();
		scaleSequence.Append(scaleUp);
		scaleSequence.Append(scaleDown);
		// Two loops of 0.3 s up to 1.25 and 0.3 s back make a 1.2 s pulse.
		scaleSequence.SetLoops(2);
	}

	 private IEnumerator PromFollowMe(float delay) {
		yield return new WaitForSeconds (delay);
        // Slides to the parent's origin over 1 s, and followProm is hidden when the slide ends.
        transform.DOLocalMove(Vector3.zero, 1f, false);

        StartCoroutine(UIBaseManager.HideObjDelay(1f, followProm.gameObject));
    }
}
