/*
 * Counts aiming time and shows how much of GameConfig.maxAimTime is left on a slider and a text
 * label. While isTiming, Update adds frame time and caps it at the maximum. reset zeroes the
 * count, turns timing off and sets the slider range.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimTimeManager : MonoBehaviour
{
    public float duration;
    public Text txtAimTime;
    public bool isTiming;
    public Slider slider;

    private void Awake()
    {
        reset();
    }
    void Update()
    {
        if ((GameDataManager.gameMode == GameMode.course || GameDataManager.gameMode == GameMode.drawPrize)) //新手关卡不显示瞄准时间计时
        {
            return;
        }

        if (isTiming)
        {
            duration += Time.deltaTime;
            if (duration > GameConfig.maxAimTime)
            {
                duration = GameConfig.maxAimTime;
            }
        }
        float resTime = GameConfig.maxAimTime - duration;
        slider.value = resTime;
        // Rounds to one decimal: a 10 s maximum with 3.46 s used gives 6.54, shown as 6.5.
        float disTime = Mathf.Round(resTime * 10) / 10.0f;
        txtAimTime.text = disTime.ToString();
    }

    public void reset()
    {
        duration = 0.0f;
        isTiming = false;

        // The slider range is left unset in mission, course and drawPrize modes.
        if(GameDataManager.gameMode != GameMode.mission && GameDataManager.gameMode != GameMode.course && GameDataManager.gameMode != GameMode.drawPrize)
        {
            slider.maxValue = GameConfig.maxAimTime;
            slider.value = GameConfig.maxAimTime;
        }
    }
}
