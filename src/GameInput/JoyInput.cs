/*
 * Tells the virtual joysticks whether the press they track is still held, and where on screen. A
 * matching touch or the left mouse button gives its screen position with z set to 0; both joystick
 * classes pass in the finger id they track.
 */
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// 摇杆的输入检测：OnPointerDown 开始的按下（跟踪的手指，或鼠标左键）是否仍然按着
    /// </summary>
    public static class JoyInput
    {
        public static bool CheckHasInput(int touchId, ref Vector3 pos)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                // A negative touchId accepts any touch that has not ended or been cancelled. When
                // several touches match, the first one in Input's order wins.
                if ((touchId < 0 || touch.fingerId == touchId) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    pos = new Vector3(touch.position.x, touch.position.y, 0.0f);
                    return true;
                }
            }
            // The mouse is checked only when no touch matched, and the finger id plays no part
            // here, so a held left button always counts as input.
            if (Input.GetMouseButton(0))
            {
                pos = Input.mousePosition;
                pos.z = 0.0f;
                return true;
            }
            return false;
        }
    }

    public partial class VirtualJoy
    {
        protected bool CheckHasInput(ref Vector3 pos) { return JoyInput.CheckHasInput(m_touchid, ref pos); }
    }

    public partial class InertiaVirtualJoy
    {
        protected bool CheckHasInput(ref Vector3 pos) { return JoyInput.CheckHasInput(touchid, ref pos); }
    }
}
