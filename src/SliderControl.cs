/*
 * Snaps a horizontal list to one item at a time by driving a Scrollbar value between 0 and 1.
 * ScrollToItem maps a one-based item to a target value. Update eases the bar there with SmoothDamp
 * and reports each item's selection progress to classicSleceUI. OnValueChanged turns a user drag
 * into a one-item step left or right. After InitData, isStart stays true until SetScrollStart or
 * OnPointerDown; while it is set, drags are ignored and no item changes are reported.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SliderControl : MonoBehaviour {
    public Scrollbar m_Scrollbar;
    public ScrollRect m_ScrollRect;
    public ClassicSleceUI classicSleceUI;
    private float mTargetValue;
    private bool mNeedMove;
    private const float MOVE_SPEED = 1f;
    private const float SMOOTH_TIME = 0.2f;
    float mMoveSpeed;
    public int lastIndex;
    public int index;
	public float lastValue;
    /// <summary>
    /// True while Update is moving the bar, so the value changes Update makes are not read as
    /// drags.
    /// </summary>
    private bool isScrolling;
    private int itemCount;
    private float widthPerItem;
    private bool isStart;
    /// <summary>
    /// slider
    /// </summary>
    /// <param name="itemCount">item count</param>
    /// <param name="scrollRectWidth">scorll width</param>
    public void InitData(int itemCount,float scrollRectWidth = 0)
    {
        this.itemCount = itemCount;
        index = 0;
        lastIndex = 0;
        isStart = true;
        // Starts the bar at the middle position.
        m_Scrollbar.value = 0.5f;
        lastValue = m_Scrollbar.value;
        isScrolling = false;
        widthPerItem /= itemCount;
    }

    public void SetScrollStart()
    {
        if (isStart)
        {
            isStart = false;
        }
    }

    public void OnPointerDown()
    {
        if (isStart)
        {
            isStart = false;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Slider to item,index is 1~itemCount
    /// </summary>
    /// <param name="index"></param>
    public void ScrollToItem(int index,bool isForce = false)
    {
        // Rejects indexes outside 1..itemCount. Without isForce, scrolling to the current item
        // does nothing, and an actual move plays the slide sound.
        if (index > itemCount || index < 1)
        {
            Debug.LogError("You can't scroll so item" + index);
            return;
        }
        if (!isForce)
        {
            if (index == this.index)
            {
                return;
            }
            MusicManager.PlaySoundWithEvent(SoundEvent.sliderItem);
        }
        isScrolling = true;
		this.index = index;
        mNeedMove = true;
		mMoveSpeed = 0;
        // Item n sits at (n-1)/(itemCount-1): with 5 items, item 3 targets 2/4 = 0.5. lastValue is
        // set to the target so later drags are measured from the resting position.
        mTargetValue = itemCount > 1 ? Mathf.Floor(index - 1)/Mathf.Floor((float)(itemCount - 1)) : 0;
		lastValue = mTargetValue;
    }

    public void OnButtonClick(int value)
    {
        // Sets fixed quarter positions for values 1 to 5 without changing index or lastValue.
        switch (value)
        {
            case 1:
                mTargetValue = 0;
                break;
            case 2:
                mTargetValue = 0.25f;
                break;
            case 3:
                mTargetValue = 0.5f;
                break;
            case 4:
                mTargetValue = 0.75f;
                break;
            case 5:
                mTargetValue = 1;
                break;
            default:
                Debug.LogError("!!!!!");
                break;
        }
        isScrolling = true;
        mMoveSpeed = 0;
        mNeedMove = true;
    }

    public void OnPointerUp()
    {
    }

    void Update()
    {
        if (mNeedMove)
        {
            // Within 0.01 of the target, the bar snaps onto it. The new item is set fully
            // selected, the previous one fully deselected, and lastIndex catches up.
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < 0.01f)
            {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;
                isScrolling = false;
                if (!isStart)
                {
                    if (lastIndex != index)
                    {
                        classicSleceUI.SetItemChange(index, 1, true);
                        classicSleceUI.SetItemChange(lastIndex, 0, true);
                    }
                    else
                    {
                        classicSleceUI.SetItemChange(index, 1, true);
                    }
                }
                lastIndex = index;
            }
            else
            {
                m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
                if (!isStart)
                {
                    // Computes the fraction of the way from lastIndex to index. With 5 items
                    // moving from 2 to 3, a bar value of 0.375 gives (1.5 + 1 - 2) / 1 = 0.5, so
                    // both items are sent 0.5.
                    float targetValue = index == lastIndex ? 0 : Mathf.Abs((m_Scrollbar.value * (itemCount - 1) + 1 - lastIndex) / (index - lastIndex));
                    classicSleceUI.SetItemChange(index, targetValue, false);
                    classicSleceUI.SetItemChange(lastIndex, 1 - targetValue, false);
                }
            }
        }
    }
    public void OnValueChanged()
    {
        if (isStart)
        {
            return;
        }
        if (isScrolling)
        {
            return;
        }
        // A drag of less than 0.05 of the bar snaps back to lastValue. A larger one steps a single
        // item in the drag direction, however far it went.
        if (Mathf.Abs(m_Scrollbar.value - lastValue) < 0.05f)
        {
            m_Scrollbar.value = lastValue;
        }
        else if (lastValue < m_Scrollbar.value && index < itemCount)
        {
            int index = this.index + 1;
            ScrollToItem(index);
        }
        else if (lastValue > m_Scrollbar.value && index > 0)
        {
            int index = this.index - 1;
            ScrollToItem(index);

        }
    }
}
