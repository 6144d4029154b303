/*
 * Caches the main camera at start and reads the MoveX and MoveY input axes every frame.
 */
using UnityEngine;

namespace AlbeVex
{
	public class InputControl : MonoBehaviour
	{
        private Camera m_cam;
        void Start()
        {
            m_cam = Camera.main;
        }
		void Update()
		{
			float h = GameInput.GameInputManager.GetAxis("MoveX");
			float v = GameInput.GameInputManager.GetAxis("MoveY");

		}
	}
}
