/*
 * Turns shot scores into an excitement meter. RefreshExcetingPercentWithScore moves a charge
 * fraction by a difficulty table, multiplies gains by the bow's enthusiasm property and clamps the
 * charge to 0..1. A full charge enters the excited state through GotoExceting, which empties the
 * charge, fills a second slider and starts a countdown. Every frame, RefreshExceting drains that
 * state until GotoCalm hides its visuals. Start must run first, since it caches the child widgets
 * that every other method uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 兴奋值系统
public class ExcetingUi : MonoBehaviour
{
	// ******************************************************** // 
	// ************************** 参数定义  ******************** // 
	private Image imgExceting;
	/// <summary>
	/// sldAddExceting tracks the charge excetingPrecent; sldExceting tracks the draining excited
	/// level excetingValue.
	/// </summary>
	private Slider sldAddExceting;
	private Slider sldExceting;
	private Image imgExcetingTime;
	
	public float excetingPrecent;
	public float excetingValue;
	private float maxLastTime;
	
	// current excting time
	private float curExcetingTime;
	// ******************************************************** // 

	// Use this for initialization
	void Start ()
	{
		this.excetingPrecent = 0f;
		this.excetingValue = 0f;
		this.maxLastTime = GameConfig.maxExcetingTime;
		this.curExcetingTime =0f;

		// Transform.Find returns null for a missing child, so these child paths must exist or
		// Start throws.
		this.imgExceting = transform.Find ("imgExceting").GetComponent <Image>();
		this.imgExceting.gameObject.SetActive (false);

		this.sldAddExceting = transform.Find ("scaleExciting").Find ("sldAddExceting").GetComponent <Slider>();
		this.sldAddExceting.value = 0f;
		this.sldExceting = transform.Find ("scaleExciting").Find ("sldExceting").GetComponent <Slider>();
		this.sldExceting.value = 0f;

		this.imgExcetingTime = transform.Find ("imgTime").GetComponent <Image>();
		this.imgExcetingTime.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{
		// Update only runs while the object is active, so HideExceting also pauses the drain and
		// the countdown.
		RefreshExceting ();
	}

	public void ShowExceting () {
		gameObject.SetActive (true);
	}
	
	public void HideExceting () {
		gameObject.SetActive (false);
	}

	// ******************************************************** // 
	// ************************** 兴奋值计算  ****************** // 
	// ******************************************************** // 

	protected void CalExcetingPrecentLow(float score){
		// Any score under 1 wipes the whole charge; positive scores below 8 cost 0.2.
		float changeScore = 0f;
		if (score < 1f)
			changeScore = -1f;
		else if (score < 8 && score > 0)
			changeScore = -0.2f;
		else if (score >= 8 && score < 9)
			changeScore += 0.2f;
		else if (score >= 9 && score < 10)
			changeScore += 0.43f;
		else if (score >= 10 && score < GameConfig.minBullEye)
			changeScore += 0.6f;
		else
			changeScore += 1f;

		// get the equipdata
		EquipData curBowData = EquipDataManager.GetCurEquipData (EquipType.bow);
		// get the "enthusiasm" prop val of the data
		float extraScore = 1 + EquipDataManager.GetEquipPropData (curBowData, PropType.enthusiasm, 0);

		// Only gains get the enthusiasm bonus: with enthusiasm 0.5, a 9.5 adds 0.43 × 1.5 = 0.645,
		// while a 5 still subtracts exactly 0.2.
		if (changeScore > 0)
			excetingPrecent += changeScore * extraScore;
		else
			excetingPrecent += changeScore;

		if (excetingPrecent < 0)
			excetingPrecent = 0f;
		else if (excetingPrecent > 1f)
			excetingPrecent = 1f;
	}

	protected void CalExcetingPrecentNormal(float score){
		float changeScore;
		// Normal costs 0.25 for scores from 1 to under 7, and already rewards 7 to under 8 with
		// 0.15.
		if (score < 1f)
			changeScore = -1f;
		else if (score < 7 && score > 0)
			changeScore = -0.25f;
		else if (score >= 7 && score < 8)
			changeScore = 0.15f;
		else if (score >= 8 && score < 9)
			changeScore = 0.3f;
		else if (score >= 9 && score < 10)
			changeScore = 0.5f;
		else if (score >= 10 && score < GameConfig.minBullEye)
			changeScore = 0.7f;
		else
			changeScore = 1f;

		// get the equipdata
		EquipData curBowData = EquipDataManager.GetCurEquipData (EquipType.bow);
		// get the "enthusiasm" prop val of the data
		float extraScore = 1 + EquipDataManager.GetEquipPropData (curBowData, PropType.enthusiasm, 0);

		// Example: at 0.4 with no enthusiasm, an 8.5 adds 0.3 to give 0.7; a following 9.5 adds
		// 0.5, which the clamp below caps at 1.
		if (changeScore > 0)
			excetingPrecent += changeScore * extraScore;
		else
			excetingPrecent += changeScore;
	
		if (excetingPrecent < 0)
			excetingPrecent = 0f;
		else if (excetingPrecent > 1f)
			excetingPrecent = 1f;
	}

	protected void CalExcetingPrecentHard(float score){
		// Hard keeps the normal bands but gives more below 9: 0.25 for a 7 and 0.4 for an 8.
		float changeScore = 0f;
		if (score < 1f)
			changeScore -= 1f;
		else if (score < 7 && score > 0)
			changeScore -= 0.25f;
		else if (score >= 7 && score < 8)
			changeScore += 0.25f;
		else if (score >= 8 && score < 9)
			changeScore += 0.4f;
		else if (score >= 9 && score < 10)
			changeScore += 0.5f;
		else if (score >= 10 && score < GameConfig.minBullEye)
			changeScore += 0.7f;
		else
			changeScore += 1f;

		// get the equipdata
		EquipData curBowData = EquipDataManager.GetCurEquipData (EquipType.bow);
		// get the "enthusiasm" prop val of the data
		float extraScore = 1 + EquipDataManager.GetEquipPropData (curBowData, PropType.enthusiasm, 0);

		if (changeScore > 0)
			excetingPrecent += changeScore * extraScore;
		else
			excetingPrecent += changeScore;

		if (excetingPrecent < 0)
			excetingPrecent = 0f;
		else if (excetingPrecent > 1f)
			excetingPrecent = 1f;
	}

	public void RefreshExcetingPercentWithScore(float score, GameDifficult difficulty = GameDifficult.low){
		float lastPrecent = excetingPrecent;

		// Anything other than low or normal uses the hard table.
		if (difficulty == GameDifficult.low)
			CalExcetingPrecentLow (score);
		else if(difficulty == GameDifficult.normal)
			CalExcetingPrecentNormal (score);
		else
			CalExcetingPrecentHard (score);

		// The slider is set before the full check; on a full charge, GotoExceting puts it straight
		// back to 0.
		sldAddExceting.value = excetingPrecent;
	

		// A full charge wins over the small gain effect, and a drop or no change shows nothing;
		// refilling while already excited restarts the excited state.
		if (excetingPrecent >= 1f) {
			GotoExceting ();
			ShowExcetingFull ();
		} else if (excetingPrecent > lastPrecent) {
			ShowGetSomeExceting ();
		}
	}
	

	/// <summary>
	/// Needs an Image on this object and a txtGood child: the image bounces up 20 units and back,
	/// and the label pops from zero scale before UIBaseManager.HideObjDelay takes it after one
	/// second.
	/// </summary>
	private void ShowGetSomeExceting(){
		Tween move2Up = base.transform.GetComponent <Image> ().rectTransform.DOLocalMoveY (20, 0.15f);
		Tween move2Down = base.transform.GetComponent <Image> ().rectTransform.DOLocalMoveY (0, 0.25f); 
		Sequence updow = DOTween.Sequence ();
		updow.Append (move2Up);
		updow.Append (move2Down);

		Text txtBurst = this.transform.Find ("txtGood").GetComponent <Text> ();
		txtBurst.gameObject.SetActive (true);

		txtBurst.transform.localScale = new Vector3 (0, 0, 0);
		Tween scale2Big = txtBurst.rectTransform.DOScale (new Vector3 (1, 1, 1), 0.3f);
		scale2Big.SetEase (Ease.OutBack);
		StartCoroutine (UIBaseManager.HideObjDelay (1f, txtBurst.gameObject));
	}
	
	/// <summary>
	/// Same pattern as the gain effect, applied to the scaleExciting image and the txtBurst label.
	/// </summary>
	private void ShowExcetingFull(){
		// 放大
		Tween scale2Big = base.transform.Find ("scaleExciting").GetComponent <Image> ().rectTransform.DOScale (new Vector3 (1.25f, 1.25f, 1.25f), 0.15f);
		Tween scaleBack = base.transform.Find ("scaleExciting").GetComponent <Image> ().rectTransform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f);
		Sequence zoomBack = DOTween.Sequence ();
		zoomBack.Append (scale2Big);
		zoomBack.Append (scaleBack);

		// 显示爆
		Text txtBurst = this.transform.Find ("txtBurst").GetComponent <Text> ();
		txtBurst.gameObject.SetActive (true);
		txtBurst.transform.localScale = new Vector3 (0, 0, 0);
		Tween scaleBigTween = txtBurst.rectTransform.DOScale (new Vector3 (1, 1, 1), 0.3f);
		scaleBigTween.SetEase (Ease.OutBack);
		StartCoroutine (UIBaseManager.HideObjDelay (1f, txtBurst.gameObject));
	}

	private void GotoExceting () {
		this.excetingValue = 1f;
		this.curExcetingTime = GameConfig.maxExcetingTime;
		this.sldExceting.value = excetingValue;

		this.excetingPrecent = 0f;
		this.sldAddExceting.value = excetingPrecent;

		imgExcetingTime.gameObject.SetActive (true);

		imgExceting.gameObject.SetActive (true);
		Text txtTime = imgExcetingTime.transform.Find ("txtTime").GetComponent<Text> ();
		// Shows the raw float start time; RefreshExceting later replaces it with a rounded-up
		// integer.
		txtTime.text = curExcetingTime.ToString ();

		MusicManager.PlaySoundWithEvent (SoundEvent.excting, -1);
	}

	private void GotoCalm () {
		this.excetingValue = 0f;
		// Zeroing the countdown is what makes IsInExceting return false after the bar empties.
		this.curExcetingTime = 0;
		this.sldExceting.value = excetingValue;

		imgExcetingTime.gameObject.SetActive (false);
		imgExceting.gameObject.SetActive (false);
	}

	protected void RefreshExceting () {
		if (excetingValue > 0) {
			// The value drains by GameConfig.excetingDescUnit per second and the countdown by one
			// per second, each on its own; only the value reaching zero ends the state.
			excetingValue -= GameConfig.excetingDescUnit * Time.deltaTime;
			if (excetingValue <= 0)
			{
				excetingValue= 0f;
				GotoCalm ();
			}else{
				curExcetingTime -= Time.deltaTime;
				// Rounds up for display: 2.3 s left shows 3, and 0.4 s shows 1.
				int showNum = (int)(curExcetingTime + 1f);
				sldExceting.value = excetingValue;
				Text txtTime = imgExcetingTime.transform.Find ("txtTime").GetComponent<Text> ();
				txtTime.text = showNum.ToString ();
			}
		}
	}

	/// <summary>
	/// Reads the countdown, not excetingValue, so it turns false early if the countdown runs out
	/// before the bar drains.
	/// </summary>
	public bool IsInExceting () {
		return curExcetingTime > 0;
	}
}
