/*
 * Table of named float input values shared by input sources. AddValue and SetValue both insert or
 * update, so callers need not know whether a name exists. GetValue returns 0 for unknown names, so
 * an unset value reads the same as a zero value. Reset empties the table.
 */
using System.Collections.Generic;

namespace GameInput
{
    public class GameInput
    {
        //输入值表
        private Dictionary<string, float> inputDic;

        public GameInput()
        {
            inputDic = new Dictionary<string, float>();
            inputDic.Clear();
        }

        private bool HasName(string name)
        {
            return inputDic.ContainsKey(name);
        }

        //添加输入值
        public void AddValue(string name, float value)
        {
            // AddValue and SetValue fall back on each other. Each checks HasName before
            // delegating, so a call ends after at most one hop.
            if (!HasName(name))
            {
                inputDic.Add(name, value);
            }
            else
            {
                SetValue(name, value);
            }
        }

        //设置输入值
        public void SetValue(string name, float value)
        {
            if (HasName(name))
            {
                inputDic[name] = value;
            }
            else
            {
                AddValue(name, value);
            }
        }

        //取输入值
        public float GetValue(string name)
        {
            if (HasName(name))
            {
                return inputDic[name];
            }
            // An unknown name reads as 0.
            return 0f;
        }

        public void RemoveValue(string name)
        {
            // Removing an unknown name leaves the table unchanged.
            inputDic.Remove(name);
        }

        public void Reset()
        {
            inputDic.Clear();
        }
    }
}
