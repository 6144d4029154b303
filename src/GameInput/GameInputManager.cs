using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// 游戏输入管理器，封装游戏与手机、PC输入设备之间的交互
    /// </summary>
    public static class GameInputManager
    {
        /// <summary>
        /// 游戏输入类型
        /// </summary>
        public enum GameInputType
        {
            Touch = 0,          // 触摸输入设备，如：手机
            KeyMouse            // 键盘与鼠标输入
        }

        public static GameInputManager.GameInputType gameInputType;

        /// <summary>
        /// 切换输入类型，并重置输入接口
        /// </summary>
        /// <param name="type">新的输入类型</param>
        public static void SwitchInputType(GameInputType type)
        {
            gameInputType = type;
            
            // 重置输入接口
            gameInput.Reset();
        }

        /// <summary>
        /// 类型：方法
        /// 功能：获取指定输入标识所对应的值
        /// 描述：[不推荐使用] 这是为了兼容以前老的输入
        /// </summary>
        /// <param name="name">输入标识，在Inputmanager中定义，如："MoveX"</param>
        /// <returns></returns>
        public static float GetAxis(string name)
        {
            if (gameInputType == GameInputType.KeyMouse)
            {
                return (float)Input.GetAxis(name);
            }
            else
            {
                return (float)gameInput.GetValue(name);
            }
        }

        /// <summary>
        /// 类型：方法
        /// 功能：获取指定输入标识所对应的值（没有平滑值的变动）
        /// </summary>
        /// <param name="name">输入标识，在Inputmanager中定义，如："MoveX"</param>
        /// <returns></returns>
        public static float GetAxisRaw(string name)
        {
            return (float)gameInput.GetValue(name);
        }

        /// <summary>
        /// 类型：方法
        /// 功能：获取一个输入标识所对应的按钮是否按下，返回布尔值
        /// 描述：如果对应的值大于0.9，则返回(true)按下状态，否则返回(false)没按状态，主要使用在射击键
        /// </summary>
        /// <param name="name">输入标识，在Inputmanager中定义，如："PressShoot"</param>
        /// <returns></returns>
        public static bool GetButton(string name)
        {
            return gameInput.GetValue(name) > 0.9f ? true : false;
        }

        /// <summary>
        /// 类型：成员变量
        /// 功能：目前使用的GameInput对象
        /// </summary>
        public static GameInput gameInput = new GameInput();
    }
}
