/*
 * Virtual joystick whose center drifts with the finger, shaped by attenuation and inertia curves.
 * Each Update while pressed, FixedUpdateProc reads the touch and TouchToControl classifies the
 * move. Past the radius, in Swipe mode the center follows the finger and the overflow builds
 * inertia. Moving outward sets base inertia. Moving back toward the center first spends base then
 * accumulated inertia, and the remainder pulls the center toward the finger by the attenuation
 * ratio. SetAttenuation and SetInertia derive the coefficients and caps that these steps share.
 */
using UnityEngine;

namespace GameInput
{
    public class AcheryVirtualJoy : VirtualJoy
    {
        //衰减曲线
        public AnimationCurve curveAttenuation;

        //惯性曲线
        public AnimationCurve curveInertia;

        /// <summary>
        /// Finger distance from the center on the previous frame; TouchToControl compares it with a
        /// 0.01 dead band to tell outward from inward moves.
        /// </summary>
        private float lastDistance;

        /// <summary>
        /// Ratio (1 − c) / c of the attenuation coefficient c: c = 0.5 gives 1, and c = 0.2 gives 4
        /// units of center movement per unit of inward drag left after inertia.
        /// </summary>
        private float avgAttenuation;

        /// <summary>
        /// Overflow gathered while dragging past the radius, capped at maxInertiaAccumulate; it is
        /// spent by inward drags and cleared on release.
        /// </summary>
        private float inertiaAccumulate;

        private float maxInertiaAccumulate;

        /// <summary>
        /// Set to maxBaseInertia on any outward move, not added to, and spent before
        /// inertiaAccumulate on inward drags.
        /// </summary>
        private float baseInertia;

        private float maxBaseInertia;

        private float attenuationCoefficient = 0.5f;

        private float inertiaCoefficient = 0.2f;

        //--------------------------------

        void Awake()
        {
            AwakeProc();
        }

        /// <summary>
        /// Named FixedUpdateProc, but it runs from Update, so input is handled once per rendered
        /// frame.
        /// </summary>
        void Update()
        {
            FixedUpdateProc();
        }

        protected override void AwakeProc()
        {
            base.AwakeProc();
            lastDistance = 0f;
        }

        //设置衰减
        public void SetAttenuation(float attenuation)
        {
            // The curve output is floored at GameConfig.minAttenuation before the ratio is taken.
            // For example, a coefficient of 0.2 gives avgAttenuation 4.
            attenuationCoefficient = curveAttenuation.Evaluate(attenuation);
            if (attenuationCoefficient <= GameConfig.minAttenuation)
            {
                attenuationCoefficient = GameConfig.minAttenuation;
            }

            if (attenuationCoefficient >= GameConfig.minAttenuation)
            {
                avgAttenuation = (1f - attenuationCoefficient) / attenuationCoefficient;
            }
            else
            {
                avgAttenuation = 10000f;
            }
        }

        //设置惯性
        public void SetInertia(float inertia)
        {
            inertiaCoefficient = curveInertia.Evaluate(inertia);
            inertiaAccumulate = 0f;
            // Both caps scale with the board radius: radius 100 with coefficient 0.2 gives 10 for
            // accumulated inertia and 8 for base inertia.
            maxInertiaAccumulate = inertiaCoefficient * m_joyBoardRound * 0.5f;
            maxBaseInertia = inertiaCoefficient * m_joyBoardRound * 0.4f;
            baseInertia = 0f;
        }

        protected override void FixedUpdateProc()
        {
            if (!m_isPress)
            {
                return;
            }

            // touchPos defaults to the center and is overwritten through the ref argument. When
            // there is no input, the joystick is released instead.
            Vector3 touchPos = m_center;
            if (CheckHasInput(ref touchPos))
            {
                TouchToControl(touchPos);
            }
            else
            {
                ReleaseToEndControl();
            }
        }

        protected override void ReleaseToEndControl()
        {
            base.ReleaseToEndControl();
            // Release clears the distance and accumulated inertia but keeps baseInertia;
            // ResetMoveParam clears all three.
            lastDistance = 0f;
            inertiaAccumulate = 0f;
        }

        //重置移动参数
        public void ResetMoveParam(Vector3 mousePos)
        {
            // Returns the board and knob to rest, zeroes the movement and shoot values, then
            // re-centers the board on mousePos.
            RectTransform boardRect = joyboard.GetComponent<RectTransform>();
            boardRect.anchoredPosition3D = m_basePos;
            joy.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            UpdateValueToInputManager(Vector3.zero);
            GameInputManager.gameInput.SetValue(shootPressName, 0f);

            lastDistance = 0f;
            inertiaAccumulate = 0f;
            baseInertia = 0f;

            m_center = mousePos;
            joyboard.transform.localPosition = transform.InverseTransformPoint(m_center);
        }

        //加入基础惯性
        protected void AddBaseInerita()
        {
            baseInertia = maxBaseInertia;
            Debug.LogWarning("baseinertia add:" + baseInertia);
        }

        protected override void TouchToControl(Vector3 curpos)
        {
            Vector3 dirvector = curpos - m_center;
            float distance = dirvector.magnitude;

            // Checked in order: past the radius, clearly inward, clearly outward, otherwise
            // steady. For example, with lastDistance 20, a new distance of 19.995 falls inside the
            // band and is only recorded.
            if (distance > m_joyBoardRound)
            {
                AdjustCenterAfterForwardTouchOutRadio(curpos, ref dirvector);
            }
            else if (distance < lastDistance - 0.01f)
            {
                AdjustCenterAfterBackTouch(distance, curpos, ref dirvector);
            }
            else if (distance > lastDistance + 0.01f)
            {
                AddBaseInerita();
                lastDistance = distance;
            }
            else
            {
                lastDistance = distance;
            }

            // The knob is reset onto the board center, then moved by the clamped world-space
            // vector, so it sits at center plus dirvector.
            joy.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            joy.transform.position += dirvector;
            UpdateValueToInputManager(dirvector);
        }

        //向前拖出半径后调整中心
        protected void AdjustCenterAfterForwardTouchOutRadio(Vector3 curpos, ref Vector3 dirvector)
        {
            // The vector is clamped to the radius. In Swipe mode the overflow also moves the
            // center: radius 50 with a drag length of 70 leaves the knob at 50, moves the center
            // 20 toward the finger and adds 20 to inertia. Other control types only clamp.
            Vector3 limitVector = dirvector.normalized * m_joyBoardRound;
            if (controlType == ControlType.Swipe)
            {
                Vector3 outMove = dirvector - limitVector;
                dirvector = limitVector;
                m_center = joyboard.transform.position + outMove;
                joyboard.transform.localPosition = transform.InverseTransformPoint(m_center);
                AddInertia(outMove);
            }
            else
            {
                dirvector = limitVector;
            }
            // Recording the full radius means the next smaller distance counts as an inward move.
            lastDistance = m_joyBoardRound;
        }

        //累加惯性
        protected void AddInertia(Vector3 outMove)
        {
            inertiaAccumulate += outMove.magnitude;
            if (inertiaAccumulate > maxInertiaAccumulate)
            {
                inertiaAccumulate = maxInertiaAccumulate;
            }
            Debug.LogWarning("inertiaAccumulate add:" + inertiaAccumulate);
        }

        /// <summary>
        /// Unlike the vector overload, this adds without applying the maxInertiaAccumulate cap.
        /// </summary>
        protected void AddInertia(float inertia)
        {
            inertiaAccumulate += inertia;
        }

        //抵消惯性，返回剩余的回退距离
        protected float CunteractiInertia(ref float inertia, float distanceFromCenter, Vector3 dirvector, ref float newLastDistance)
        {
            // backDistance is how far the finger came inward since the last frame; inertia absorbs
            // it by pushing the center away from the finger. Example: inertia 5, last 30, now 22
            // gives back 8. The center moves 5, 3 is left to return, and inertia becomes 0. With
            // inertia 10, all 8 is absorbed and 2 inertia remains.
            float backDistance = newLastDistance - distanceFromCenter;
            if (inertia <= 0f)
            {
                return backDistance;
            }

            float leftInertia = inertia - backDistance;
            if (leftInertia >= 0f)
            {
                m_center = joyboard.transform.position - dirvector.normalized * backDistance;
                backDistance = 0f;
                newLastDistance = dirvector.magnitude;
            }
            else
            {
                m_center = joyboard.transform.position - dirvector.normalized * inertia;
                backDistance = -leftInertia;
                newLastDistance -= inertia;
            }
            joyboard.transform.localPosition = transform.InverseTransformPoint(m_center);

            if (leftInertia > 0f)
            {
                inertia = leftInertia;
            }
            else
            {
                inertia = 0f;
            }
            return backDistance;
        }

        //往回拖动后调整中心
        protected void AdjustCenterAfterBackTouch(float distanceFromCenter, Vector3 curpos, ref Vector3 dirvector)
        {
            // Base inertia is spent first; accumulated inertia is touched only if some inward drag
            // remains.
            float newLastDistance = lastDistance;
            float backDistance = CunteractiInertia(ref baseInertia, distanceFromCenter, dirvector, ref newLastDistance);
            if (backDistance > 0f)
            {
                backDistance = CunteractiInertia(ref inertiaAccumulate, distanceFromCenter, dirvector, ref newLastDistance);
            }

            // The leftover drag times avgAttenuation moves the center toward the finger. Example:
            // ratio 1 and leftover 3 with a 22-unit vector moves it 3. If the move would reach the
            // finger, or the ratio is 100 or more, the center snaps onto the finger.
            if (avgAttenuation < 100f)
            {
                float centerMove = backDistance * avgAttenuation;
                if (centerMove > dirvector.magnitude - 0.001f)
                {
                    m_center = curpos;
                }
                else
                {
                    m_center = joyboard.transform.position + dirvector.normalized * centerMove;
                }
            }
            else
            {
                m_center = curpos;
            }

            // The vector and lastDistance are recomputed from the final center, so TouchToControl
            // places the knob relative to where the center ended up.
            dirvector = curpos - m_center;
            joyboard.transform.localPosition = transform.InverseTransformPoint(m_center);
            lastDistance = dirvector.magnitude;
        }
    }
}
