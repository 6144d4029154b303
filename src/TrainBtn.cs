/*
 * Controls one level button on the training map. SetTrainLevel must come first, because it stores
 * the level number and the owning TranlevUiManager that SetUnlock, ShowLevUnlockAndNoPass and
 * ClickBtn rely on. The button's sprite depends on whether the level's data has a chest id above
 * zero and on its lock state. A click records the level in GameDataManager.curTrainLevel before
 * asking the manager to open its level border.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Scripting;

public class TrainBtn : MonoBehaviour
{

    private int trainLevel;
    private TranlevUiManager tranlevUiManager;
    
    /// <summary>
    /// 用来销毁按钮
    /// </summary>
    public void delete()
    {
        Destroy(gameObject);
    }

    public void SetTrainLevel(int level, TranlevUiManager levUiManager)
    {
        trainLevel = level;
        Text txt = transform.Find("txtLevel").gameObject.GetComponent<Text>();
        txt.text = level.ToString();
        tranlevUiManager = levUiManager;
    }

    /// <summary>
    /// 设置关卡是否已解锁
    /// </summary>
    /// <param name="isUnlock"></param>
    public void SetUnlock(bool isUnlock)
    {
        // A locked button shows the lock icon, hides the number, and is made non-interactable
        // below.
        GameObject goLock = transform.Find("imgLock").gameObject;
        goLock.SetActive(!isUnlock);
        GameObject goLev = transform.Find("txtLevel").gameObject;
        goLev.SetActive(isUnlock);

        GameLevData levData = GameDataManager.GetTrainLevData(trainLevel);

        // Levels with a chest id above zero keep the same sprite whether locked or not; other
        // levels switch between the unlocked and locked sprites.
        if (levData.chestid <= 0)
        {
            if (isUnlock)
            {
                transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath(@"trainmap/map_1b"), typeof(Sprite)) as Sprite;
            }
            else
            {
                transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath(@"trainmap/map_1c"), typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath(@"trainmap/map_1a"), typeof(Sprite)) as Sprite;
        }
        
        Button btn = GetComponent<Button>();
        btn.interactable = isUnlock;
    }

    //单击关卡,用来显示提示界面
    public void ClickBtn()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        // The level is stored globally before the manager opens its level border.
        GameDataManager.curTrainLevel = trainLevel;
        tranlevUiManager.ClickBtnLeveBorder();
    }
    

    public void ShowLevUnlockAndNoPass()
    {
        GameLevData levData = GameDataManager.GetTrainLevData(trainLevel);

        if (levData.chestid <= 0)
        {
            transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath(@"trainmap/map_1f"), typeof(Sprite)) as Sprite;
        }
        else
        {
            transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath(@"trainmap/map_1a"), typeof(Sprite)) as Sprite;
        }
        
        

       

        Sequence seq = DOTween.Sequence();

        Image img = transform.Find("highlight").GetComponent<Image>();
        img.gameObject.SetActive(true);

        // The highlight is always activated, but it only fades out and in, 1 second each way and
        // forever, when the manager's isHightlight is set.
        if (tranlevUiManager.isHightlight)
        {
            
            Tween tweenA = img.DOFade(0f, 1f);
            tweenA.SetEase(Ease.InQuad);

            Tween tweenB = img.DOFade(1f, 1f);
            tweenB.SetEase(Ease.InQuad);

            seq.Append(tweenA);
            seq.Append(tweenB);
            seq.SetLoops(-1);
        }
        
        

    }

    /// <summary>
    /// Press and release handlers that scale the button through UIBaseManager.
    /// </summary>
    public void ClickBegan()
    {
        UIBaseManager.MakeBtnScale(transform.GetComponent<Button>(), true);
    }

    public void ClicCancel()
    {
        UIBaseManager.MakeBtnScale(transform.GetComponent<Button>(), false);
    }

}
