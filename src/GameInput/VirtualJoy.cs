/*
 * Drives an on-screen joystick that writes two axis values and a shoot press value into
 * GameInputManager.gameInput. OnPointerDown starts a press, sets the shoot value to 1 and records
 * the finger id; outside Swipe mode it also moves the board to the press point. While pressed,
 * each FixedUpdate either moves the knob by the clamped offset from the center and publishes
 * scaled axis values, or, once CheckHasInput reports no input, restores the board, zeroes both
 * axes and sets the shoot value to 0. joyboard and joy must be assigned before Awake, which reads
 * their components.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GameInput
{
    public partial class VirtualJoy :
        MonoBehaviour,
        IEventSystemHandler,
        IPointerDownHandler,
        IPointerUpHandler,
        IPointerClickHandler,
        IPointerEnterHandler,
        IPointerExitHandler
    {
        /// <summary>
        /// 玩家的控制类型：Swipe、Rocker 
        /// </summary>
        public ControlType controlType = ControlType.Swipe;

        /// <summary>
        /// 虚拟轴标识：X轴 
        /// </summary>
        public string axesNameX = "MoveX";

        /// <summary>
        /// 虚拟轴标识：Y轴 
        /// </summary>
        public string axesNameY = "MoveY";

        /// <summary>
        /// 输出值类型：Horizontal、Vertical、Both
        /// </summary>
        public AxesType axesUse;

        /// <summary>
        /// 虚拟轴输出的最大值 
        /// </summary>
        public float axesValueMax = 1f;

        /// <summary>
        /// 射箭的虚拟按键标识（按下去即表示拉弓）
        /// </summary>
        public string shootPressName = "PressShoot";

        /// <summary>
        /// 虚拟摇杆背景对象
        /// </summary>
        public GameObject joyboard;

        /// <summary>
        /// 控制的虚拟圆心
        /// </summary>
        public GameObject joy;

        protected bool m_isPress;       // 虚拟摇杆是否已经按下了 
        protected int m_touchid = -1;   // 触摸手指标识，主要在拖动的时候使用 
        /// <summary>
        /// Starts at the board's world position and follows the finger in Swipe mode. In other
        /// modes OnPointerDown sets it to the press position.
        /// </summary>
        protected Vector3 m_center;     // 虚拟的圆心位置
        /// <summary>
        /// Half the board's rect width. It stays 0 in KeyMouse mode.
        /// </summary>
        protected float m_joyBoardRound;// 虚拟的摇杆背景的大半径
        protected bool m_useX;          // X轴是否有效
        protected bool m_useY;          // Y轴是否有效
        /// <summary>
        /// The board's anchored position at Awake, restored on every release.
        /// </summary>
        protected Vector3 m_basePos;

        private void Awake() { AwakeProc(); }

        /// <summary>
        /// 类型：virtual
        /// 功能：初始化
        /// 描述：根据不同的情况提供不同的处理！
        /// </summary>
        protected virtual void AwakeProc()
        {
            m_basePos = joyboard.GetComponent<RectTransform>().anchoredPosition3D;
            
            // Both branches set the center and turn off raycasts on the board and the knob. Only
            // the touch branch sets the radius and the axis flags, so in KeyMouse mode both flags
            // stay false and UpdateValueToInputManager writes 0 to both axes.
            if(GameInputManager.gameInputType == GameInputManager.GameInputType.KeyMouse)
            {
                m_center = joyboard.transform.position;

                /* 电脑输入 */
                joyboard.GetComponent<Image>().raycastTarget = false;
                joy.GetComponent<Image>().raycastTarget = false;
            }
            else
            {
                m_center = joyboard.transform.position;

                /* 触摸输入，取消摇杆背景的响应监测 */
                joyboard.GetComponent<Image>().raycastTarget = false;
                joy.GetComponent<Image>().raycastTarget = false;

                m_joyBoardRound = joyboard.GetComponent<RectTransform>().rect.width / 2;

                m_useX = true;
                m_useY = true;
                // 使用哪些轴
                if (axesUse == AxesType.Horizontal)
                {
                    m_useY = false;
                }
                // Horizontal disables Y and Vertical disables X. Any other value, such as Both,
                // keeps both axes.
                if(axesUse == AxesType.Vertical)
                {
                    m_useX = false;
                }
            }
        }

        private void FixedUpdate() { FixedUpdateProc(); }

        /// <summary>
        /// 类型：方法
        /// 功能：设置摇杆领域的大小所占全局比例
        /// </summary>
        /// <param name="roundScale">全局比例</param>
        public void SetJoyRound(float roundScale)
        {
            // Multiplies the current radius, so this must run after Awake, and repeated calls
            // compound: 0.5 twice leaves a quarter of the original.
            m_joyBoardRound *= roundScale;
        }

        /// <summary>
        /// 类型：virtual
        /// 功能：更新摇杆信息
        /// 描述：利用FixUpdate更新比较及时，所有提供新的FixedUpdate，主要在PC版中需要该功能，手机还是用Update很良好了
        /// </summary>
        protected virtual void FixedUpdateProc()
        {
            if (!m_isPress)
            {
                return;
            }

            // Starting from the center means an unchanged position yields a zero offset.
            Vector3 curpos = m_center;
            if (CheckHasInput(ref curpos))
            {
                TouchToControl(curpos);
            }
            else
            {
                ReleaseToEndControl();
            }
        }

        /// <summary>
        /// 类型：virtual
        /// 功能：触摸摇杆算法
        /// </summary>
        /// <param name="curpos"></param>
        protected virtual void TouchToControl(Vector3 curpos)
        {
            Vector3 newpos = curpos - m_center;
            
            // Offsets under 0.04 form a dead zone. The method returns without publishing, so the
            // previous axis values remain.
            if (newpos.magnitude < 0.04f)
            {
                return;
            }

            // 超出摇杆区域的情况
            if (newpos.magnitude > m_joyBoardRound)
            {
                // Example with radius 100 and an offset of (150, 0): delta is (100, 0). Swipe mode
                // shifts the center and the board by the remaining (50, 0), so the board trails
                // the finger, while Rocker mode only clamps. Either way the knob moves by (100,
                // 0).
                Vector3 delta = newpos.normalized * m_joyBoardRound;
                if(controlType == ControlType.Swipe)
                {
                    //圆心移动的情况，移动控制杆
                    Vector3 old = newpos - delta;
                    newpos = delta;
                    m_center = joyboard.transform.position + old;
                    joyboard.transform.localPosition = transform.InverseTransformPoint(m_center);
                }
                else
                {
                    //圆心不动的情况，以最大值作为最终矢量值（在摇杆区域限制）
                    newpos = delta;
                }
            }
            // Resetting the knob to its anchor first makes the offset absolute rather than adding
            // it to the previous frame's knob position.
            joy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            joy.transform.position = joy.transform.position + newpos;

            UpdateValueToInputManager(newpos);
        }

        protected virtual void ReleaseToEndControl()
        {
            m_isPress = false;
            m_touchid = -1;

            RectTransform rt = joyboard.GetComponent<RectTransform>();
            // Returns the board to its stored position, undoing any moves made during the press.
            rt.anchoredPosition3D = m_basePos;
            joy.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            // Publishing a zero vector zeroes both axes.
            UpdateValueToInputManager(new Vector3());

            // 表明没有射击
            GameInputManager.gameInput.SetValue(shootPressName, 0.0f);
        }

        protected void UpdateValueToInputManager(Vector3 vp)
        {
            // 横向
            if(m_useX)
            {
                // Dividing by the radius maps the offset onto [-axesValueMax, axesValueMax]. With
                // radius 100 and a maximum of 1, an x offset of 50 gives 0.5.
                GameInputManager.gameInput.SetValue(axesNameX, axesValueMax * vp.x / m_joyBoardRound);
            }
            else
            {
                GameInputManager.gameInput.SetValue(axesNameX, 0.0f);
            }
            
            // 纵向
            if (m_useY)
            {
                GameInputManager.gameInput.SetValue(axesNameY, axesValueMax * vp.y / m_joyBoardRound);
            }
            else
            {
                GameInputManager.gameInput.SetValue(axesNameY, 0.0f);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if(m_isPress)
            {
                return;
            }

            if(controlType != ControlType.Swipe)
            {
                // The center and the board jump to the press point, so the stick is measured from
                // where the finger landed.
                m_center = eventData.pressPosition;
                joyboard.transform.localPosition = transform.InverseTransformPoint(eventData.pressPosition);
            }

            m_isPress = true;
            for(int i = 0; i < Input.touchCount; ++i)
            {
                // Only a touch at the press position supplies the finger id; otherwise m_touchid
                // stays -1.
                if(Input.touches[i].position == eventData.pressPosition)
                {
                    m_touchid = Input.touches[i].fingerId;
                    break;
                }
            }

            // 表明射击
            GameInputManager.gameInput.SetValue(shootPressName, 1.0f);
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
