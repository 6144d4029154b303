/*
 * Converts finger swipes into an inertial velocity vector, for controls such as steering an arrow
 * in flight. A caller invokes UpdateInput once per frame and then reads GetMoveSpeed. While
 * CheckHasInput reports input, TouchToControl turns the finger's movement since the previous frame
 * into a target velocity and eases the current velocity up toward it. Without input,
 * ReleaseToOverControl clears the press and zeroes every vector. OnPointerDown marks the press and
 * seeds both touch positions from the touch at the press point, so the first frame measures no
 * jump.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GameInput
{
    /// <summary>
    /// 控制类型：惯性控制，比如射箭飞行时的控制，
    /// 当滑动控制时产生一个速度的矢量，该类提供了控制矢量的速度值！
    /// </summary>
    public partial class InertiaVirtualJoy :
        MonoBehaviour,
        IEventSystemHandler,
        IPointerDownHandler,
        IPointerUpHandler,
        IPointerClickHandler,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        protected Vector3 moveSpeed;        // 当前速度，矢量
        /// <summary>
        /// AwakeProc overwrites this with 6, so the effective cap after Awake is 6.
        /// </summary>
        protected float maxSpeed = 30f;     // 最大速度(为了控制超快的速度的输出！)
        protected Vector3 targetMoveSpeed;  // 目标速度矢量
        protected float moveAcceleration;   // 加速度，速度变化的速率值
        protected int touchid = -1;         // 手指的标识信息，比如拖动时
        protected bool isPress;             // 是否按下去了

        protected Vector3 curTouchPos;      // 当前触摸点（将世界空间坐标转换屏幕坐标时，与鼠标相同，Z轴分量为0）
        protected Vector3 lastTouchPos;     // 上一次手指触摸的位置
        protected float touchSpeedStandard;     // 滑动速度标准

        private void Awake() { AwakeProc(); }

        /// <summary>
        /// 类型：virtual
        /// 功能：初始化
        /// 描述：根据不同的情况提供不同的处理！
        /// </summary>
        protected virtual void AwakeProc()
        {
            moveSpeed = new Vector3();
            maxSpeed = 6.0f;
            moveAcceleration = 10.0f;

            curTouchPos = new Vector3();
            lastTouchPos = new Vector3();
            targetMoveSpeed = new Vector3();
            // Swipe speed is measured in these units: moving this many pixels in one second gives
            // a speed of 1. On a 1200-pixel-wide screen the unit is 160 pixels.
            touchSpeedStandard = Screen.width * 0.8f / 6;
        }

        /// <summary>
        /// 类型：方法
        /// 功能：重置滑动速度矢量以及其他参数，即重新开始滑动
        /// </summary>
        private void ResetMoveParam()
        {
            moveSpeed = new Vector3();
            curTouchPos = new Vector3();
            lastTouchPos = new Vector3();
            targetMoveSpeed = new Vector3();
        }

        /// <summary>
        /// 类型：方法
        /// 功能：获取当前滑动速度值
        /// </summary>
        /// <returns></returns>
        public Vector3 GetMoveSpeed()
        {
            return moveSpeed;
        }

        /// <summary>
        /// 类型：方法
        /// 功能：更新输入控制矢量
        /// 描述：判断有没有按下去，有输入时这个控制矢量就会进入控制状态，否则进入释放状态
        /// </summary>
        public void UpdateInput()
        {
            // curTouchPos is passed by ref so the check can store the current pointer position
            // before TouchToControl reads it.
            if (CheckHasInput(ref curTouchPos))
            {
                TouchToControl();
            }
            else
            {
                ReleaseToOverControl();
            }
        }

        /// <summary>
        /// 类型：方法
        /// 功能：触摸控制算法
        /// 描述：当手指滑动后，滑动速度矢量根据当前滑动的位置距离来算出目标滑动速度矢量，
        /// 再根据(加速度)->方向角速度的原理慢慢将当前速度矢量往目标速度矢量靠拢，这样
        /// 可以方便作加速减速、方向改变的处理，具有良好的用户体验感
        /// </summary>
        protected void TouchToControl()
        {
            Vector3 move = curTouchPos - lastTouchPos;//计算移动方向向量
            //计算目标速度矢量的大小
            float distance = move.magnitude / touchSpeedStandard / Time.deltaTime;
            // Below 0.01 the target is left as it was, so a finger that stops moving keeps the
            // last target velocity until release.
            if (distance >= 0.01f)
            {
                if (distance > maxSpeed - 0.01f)
                {
                    distance = maxSpeed;
                }
                targetMoveSpeed = move.normalized * distance;
            }

            //是否进行升速还是降速
            if (moveSpeed.magnitude >= targetMoveSpeed.magnitude) //减速
            {
                // Slowing down happens at once because the speed snaps to the target. Only
                // speeding up is gradual.
                moveSpeed = targetMoveSpeed;
            }
            else//加速
            {
                // Speeding up adds moveAcceleration * deltaTime per frame, e.g. 10 * 0.02 = 0.2,
                // capped at the target magnitude. The direction always follows the target.
                distance = moveSpeed.magnitude + moveAcceleration * Time.deltaTime;
                if (distance > targetMoveSpeed.magnitude - 0.01f)
                {
                    distance = targetMoveSpeed.magnitude;
                }
                moveSpeed = targetMoveSpeed.normalized * distance;
            }

            // Saving the position makes the next frame measure only its own movement.
            lastTouchPos = curTouchPos;
        }

        protected void TouchToControl1()
        {
            Vector3 move = curTouchPos - lastTouchPos;//计算移动方向向量
            float distance = move.magnitude / Time.deltaTime * 0.1f;
            if (distance >= 0.01f)
            {
                if (moveSpeed.magnitude > distance + 0.01f)//减速
                {
                    distance = moveSpeed.magnitude - moveAcceleration * (Time.deltaTime);
                    if (distance < 0.01f)
                    {
                        distance = 0.0f;
                    }
                }
                else if (moveSpeed.magnitude < distance - 0.01f)//加速
                {
                    distance = moveSpeed.magnitude + moveAcceleration * (Time.deltaTime);
                    if (distance > maxSpeed - 0.01f)
                    {
                        distance = maxSpeed;
                    }
                }
                else
                {
                    distance = moveSpeed.magnitude;
                }
                
                moveSpeed = move.normalized * distance;
            }

            lastTouchPos = curTouchPos;
        }

        /// <summary>
        /// 类型：方法
        /// 功能：释放结束控制算法
        /// 描述：当手指停止触摸时，取消按下状态并重置滑动速度矢量及相关参数
        /// </summary>
        protected void ReleaseToOverControl()
        {
            isPress = false;

            // Zeroes both velocities and both positions, so the next press starts from rest.
            ResetMoveParam();
        }

        /// <summary>
        /// Seeds both positions with the given point and zeroes velocity, so the first displacement
        /// measured afterwards starts at that point rather than at the origin.
        /// </summary>
        public void ResetMoveParam(Vector3 mousePos)
        {
            curTouchPos = mousePos;
            lastTouchPos = mousePos;
            moveSpeed = new Vector3();
            targetMoveSpeed = new Vector3();
        }

        // 实现UGUIEvent的几个接口
        public void OnPointerClick(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A second pointer is ignored while a press is active; isPress is cleared only on
            // release.
            if(isPress)
            {
                return;
            }
            
            isPress = true;
            for(int i = 0; i < Input.touchCount; ++i)
            {
                // Picks the touch at the press position. If none matches, as with a mouse, the
                // stored positions stay unchanged.
                if(Input.touches[i].position == eventData.pressPosition)
                {
                    curTouchPos.x = Input.touches[i].position.x;
                    curTouchPos.y = Input.touches[i].position.y;
                    curTouchPos.z = 0.0f;
                    lastTouchPos = curTouchPos;
                    break;
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
