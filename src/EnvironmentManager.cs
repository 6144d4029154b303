/*
 * Manages the wind for a shot. ResetWindParam sets the wind range for the current game mode, and
 * resetWindForce or resetWindForceWithCourse rolls a strength and an angle within that range. The
 * offset methods turn that wind into a displacement vector using the equipped arrow and bow stats,
 * and AddWindImpulse pushes a rigidbody sideways instead. The display methods update the wind text
 * and icon and animate the wind banner with DOTween. The range must be set before rolling, and
 * rolling must happen before the offsets are read.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class EnvironmentManager : MonoBehaviour {

	//风向
	public WindDirection windDirection;
	//风向角度
	public Vector3 windEulerAngle;

	public Text txtWindForce;
	public Image imgWindForce;
	public Image imgBtmWind;

	//位置偏移
	public GameObject OffsetWindBegin;
	public GameObject OffsetWindEnd;
	//风一瞬间的冲量
	public float windImpulse;
	private float windOffset;

	//风力的大小
	public float windForce = 0f;
	public float minWind = 1f;
	public float maxWind = 2f;

	public void AwakeProc()
	{
		ResetWindParam();

	}

    /// <summary>
    /// In rush mode, count raises the range only while curLevel is below 2. For example, with
    /// maxWind 2 and count 1 the range becomes 2.1 to 3. In course mode, count 0 means no wind and
    /// count 2 gives 2.1 to 3. Modes not listed here keep the previous range.
    /// </summary>
    public void ResetWindParam(int count = 0)
    {
		//如果是过关
		if( GameDataManager.gameMode == GameMode.train 
			|| GameDataManager.gameMode == GameMode.mission
			|| GameDataManager.gameMode == GameMode.drawPrize)
		{
			GameLevData gld = GameDataManager.GetGameLevData();
			minWind = gld.minWind;
			maxWind = gld.maxWind;
		}
		else if(GameDataManager.gameMode == GameMode.classicsolo)
		{
			ClassicSoloData csd = ClassicDataManager.GetCurClassicData();
			// gameRound is treated as 1-based, so round 1 reads roundDatas[0].
			minWind = csd.roundDatas[ClassicDataManager.gameRound - 1].minWind;
			maxWind = csd.roundDatas[ClassicDataManager.gameRound - 1].maxWind;
			imgBtmWind.gameObject.SetActive(false);

		}
		else if(GameDataManager.gameMode == GameMode.rush)
		{
			RushData rd = RushDataManager.GetCurRushData();
			minWind = rd.minWind;
			maxWind = rd.maxWind;
           
            if (RushDataManager.curLevel >= 2)
            {
                count = 0;
            }
            if (count > 0)
			{
				maxWind = rd.maxWind + count;
				minWind = maxWind - 0.9f;
			}
			imgBtmWind.gameObject.SetActive(false);
		}
		else if(GameDataManager.gameMode == GameMode.course)
		{
			if(count == 0)
			{
				minWind = 0;
				maxWind = 0;
			}
			else
			{
				minWind = count + 0.1f;
				maxWind = count + 1f;
			}
		}


    }



	//计算风的偏移
	public Vector3 AddWindOffsetNoDist(GameObject obj, float distance = 10f)
	{
		if(obj == null)
		{
			return new Vector3(0, 0, 0);
		}


		//箭的风阻参数
		EquipData arrowEquipData = EquipDataManager.GetCurEquipData(EquipType.arrow);
		float arrowWindResistance = EquipDataManager.GetEquipPropData(arrowEquipData, PropType.windResistance);
		//弓的力量参数
		EquipData bowEquipData = EquipDataManager.GetCurEquipData(EquipType.bow);
		float bowInertia = EquipDataManager.GetEquipPropData(bowEquipData, PropType.strength);
        
        //同一种箭，不同弓，箭的惰性，影响风速
        float inertiaParam = 1f / (1f + bowInertia);

		windOffset = arrowWindResistance * windForce * GameConfig.windCoefficient * inertiaParam;
        // The direction comes only from the z angle, so a left wind near 180 degrees points the
        // offset along negative x.
        Vector3 vOffset = new Vector3(Mathf.Cos(PublicFunction.GetArcValue(windEulerAngle.z)), Mathf.Sin(PublicFunction.GetArcValue(windEulerAngle.z)), 0);

        vOffset = vOffset.normalized * windOffset;
        return vOffset;
    }

    public Vector3 AddWindOffset(GameObject obj, float distance = 10f)
    {
        if (obj == null)
        {
            return new Vector3(0, 0, 0);
        }


        //箭的风阻参数
        EquipData arrowEquipData = EquipDataManager.GetCurEquipData(EquipType.arrow);
        float arrowWindResistance = EquipDataManager.GetEquipPropData(arrowEquipData, PropType.windResistance);
        //弓的力量参数
        EquipData bowEquipData = EquipDataManager.GetCurEquipData(EquipType.bow);
        float bowInertia = EquipDataManager.GetEquipPropData(bowEquipData, PropType.strength);

        //箭的惰性与弓的惰性共同作用，相互影响，风对箭的影响

        //同一种弓，不同箭，对风速的影响
        float inertiaParam = 1f / (1f + bowInertia);
        //箭飞行时间短，受到的风影响小，飞行时间长，受到的风影响大
        float factor = 0.1f;
        // Longer distances give a larger factor; for example, 10 gives 1 and 20 gives 2.
        float inertiaf = distance * factor;

        // The floor makes inertiaf times inertiaParam at least 1. For example, at distance 10 with
        // bow strength 1, 0.5 is raised to 1, so a strong bow never reduces the offset below the
        // base value.
        if (inertiaParam < 1 / inertiaf)
		{
            inertiaParam = 1 / inertiaf;
		}


        windOffset = arrowWindResistance * windForce * GameConfig.windCoefficient * inertiaf * inertiaParam;
        Vector3 vOffset = new Vector3(Mathf.Cos(PublicFunction.GetArcValue(windEulerAngle.z)), Mathf.Sin(PublicFunction.GetArcValue(windEulerAngle.z)), 0);

        vOffset = vOffset.normalized * windOffset;
        return vOffset;
    }


	public void AddWindImpulse(Rigidbody rb)
	{
		// Impulse is purely horizontal, right or left, and ignores windEulerAngle.
		windImpulse = windForce * GameConfig.windCoefficient;
		Vector3 windDir;
		if(windDirection == WindDirection.right)
		{
			windDir = Vector3.right;
		}
		else
		{
			windDir = Vector3.left;
		}
		rb.AddForce(windDir * windImpulse, ForceMode.Impulse);

	}


	//随机设置风角度
	public void resetWindForce(bool isNoWind = false)
	{

		//首关强制无风
		if(isNoWind == true)
		{
			windForce = 0;
		}
		else
		{
			//随机生成风力大小
			windForce = UnityEngine.Random.Range (minWind, maxWind);
			// Rounds down to one decimal, so 1.37 becomes 1.3. A range of 0 to 0 always gives
			// zero.
			windForce = Mathf.Floor(windForce * 10) / 10;
		}


		//设置风的方向
		if(windForce == 0)
		{
			windDirection = WindDirection.right;
		}
		else
		{
			GeneralWindAngle();
			ShowWindFore();

		}

	}


	public void GeneralWindAngle()
	{
		//风向
		windDirection = (WindDirection)UnityEngine.Random.Range (0, 2);

		//角度
		float angleOffset = 5;
		// With a maximum angle of 30, the limits are -6 and 7, giving a z angle from -30 to 30 in
		// steps of 5. Left wind adds 180, giving 150 to 210.
		int lowLimit = -(int)(GameConfig.maxWindEulerAngle / angleOffset);
		int upLimit = -lowLimit + 1;
		int randomEulerAngle = UnityEngine.Random.Range(lowLimit, upLimit);
		windEulerAngle.x = 0;
		windEulerAngle.y = 0;

		if(windDirection == WindDirection.right)
		{
            windEulerAngle.z = randomEulerAngle * angleOffset;
		}
		else
		{
            windEulerAngle.z = 180 + randomEulerAngle * angleOffset;
		}
    }

	public void resetWindForceWithCourse()
	{
		//随机生成风力大小
		windForce = UnityEngine.Random.Range (minWind, maxWind);
		windForce = Mathf.Floor(windForce * 10) / 10;

		//设置风的方向
		if(windForce == 0)
		{
			windDirection = WindDirection.right;
		}
		else
		{
			GeneralWindAngle();
			ShowWindForeCourse();
		}
	}

	public void ShowWindFore()
	{
		txtWindForce.text = windForce.ToString();

        //根据风向角度设置风的方向
        Vector3 v3WindForeEulerAngle= windEulerAngle;
        imgWindForce.transform.rotation = Quaternion.Euler(v3WindForeEulerAngle);

		StartCoroutine(PlayForce());

	}

	public void SetNoWind()
	{
		windForce = 0;
		txtWindForce.text = windForce.ToString();
	}

	/// <summary>
	/// Timeline: the banner shrinks from 1.8 to 1 over 0.3 seconds. At 0.2 seconds the arrow icon
	/// appears 30 units off to one side and slides to x 0. At 1.0 second the banner moves to
	/// OffsetWindEnd.
	/// </summary>
	IEnumerator PlayForce()
	{
		imgBtmWind.gameObject.SetActive(true);
		imgBtmWind.transform.localPosition = OffsetWindBegin.transform.localPosition;
		imgBtmWind.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		Vector3 moveDirection = OffsetWindEnd.transform.localPosition;

		imgWindForce.gameObject.SetActive(false);
		Vector3 posWindForce = imgWindForce.transform.localPosition;
		//wind force pos offset
		float offsetWindForce = 30;
		if(windDirection == WindDirection.right)
		{
			offsetWindForce = -30;
		}
		else
		{
			offsetWindForce = 30;
		}
		// The slide returns to local x 0, so the icon's resting position is taken to be x 0.
		imgWindForce.transform.localPosition = posWindForce + new Vector3(offsetWindForce, 0, 0);

		//step 1 放大字底
		Tween twScale = imgBtmWind.rectTransform.DOScale(new Vector3(1f, 1f, 1), 0.3f);
		twScale.SetEase(Ease.Linear);
		twScale.SetAutoKill(true);
		yield return new WaitForSeconds(0.2f);


        //step 2 风力归位
        imgWindForce.gameObject.SetActive(true);
		Tween twMoveX = imgWindForce.rectTransform.DOLocalMoveX(0, 0.3f);
		twMoveX.SetEase(Ease.Linear);
		twMoveX.SetAutoKill(true);



        yield return new WaitForSeconds(0.8f);

		//step 3 字底归位
		Tween twMove = imgBtmWind.rectTransform.DOLocalMove(moveDirection, 0.2f);
		twMove.SetEase(Ease.Linear);
		twMove.SetAutoKill(true);

		yield break;

	}

    public void ShowWindForeCourse()
	{
		txtWindForce.text = windForce.ToString();
		// Course mode mirrors the icon around y instead of tilting it, using 0 for one enum value
		// and 180 for the other.
		Vector3 vecSign = new Vector3(0, (int)windDirection * 180, 0);
		imgWindForce.transform.rotation = Quaternion.Euler(vecSign);
		StartCoroutine(PlayForceCourseStep1());
	}

	/// <summary>
	/// Same as the first two steps of PlayForce; the banner stays in place until
	/// PlayForceCourseStep2 is called separately.
	/// </summary>
	IEnumerator PlayForceCourseStep1()
	{
		imgBtmWind.gameObject.SetActive(true);
		imgBtmWind.transform.localPosition = OffsetWindBegin.transform.localPosition;
		imgBtmWind.transform.localScale = new Vector3(1.8f, 1.8f, 1f);

		imgWindForce.gameObject.SetActive(false);

		Vector3 posWindForce = imgWindForce.transform.localPosition;
		//wind force pos offset
		float offsetWindForce = 30;
		if(windDirection == WindDirection.right)
		{
			offsetWindForce = -30;
		}
		else
		{
			offsetWindForce = 30;
		}
		imgWindForce.transform.localPosition = posWindForce + new Vector3(offsetWindForce, 0, 0);

		//step 1 放大字底
		Tween twScale = imgBtmWind.rectTransform.DOScale(new Vector3(1f, 1f, 1), 0.3f);
		twScale.SetEase(Ease.Linear);
		twScale.SetAutoKill(true);
		yield return new WaitForSeconds(0.2f);

		//step 2 风力归位
		imgWindForce.gameObject.SetActive(true);
		Tween twMoveX = imgWindForce.rectTransform.DOLocalMoveX(0, 0.3f);
		twMoveX.SetEase(Ease.Linear);
		twMoveX.SetAutoKill(true);
	}

	public void PlayForceCourseStep2()
	{
		Vector3 moveDirection = OffsetWindEnd.transform.localPosition;
		//step 3 字底归位
		Tween twMove = imgBtmWind.rectTransform.DOLocalMove(moveDirection, 0.2f);
		twMove.SetEase(Ease.Linear);
		twMove.SetAutoKill(true);
	}
}
