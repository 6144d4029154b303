using UnityEngine;
using System.Collections.Generic;

public class DailyData
{
	public int id;
	public TaskType task;//"达成以下条件获得: 1：完成赛事分数，2：射出N支箭，3：使用N次技能，4：晋级赛",
	public int conddata;//"目标任务数",
	public int passdata;//"当前任务进度",
	public List<AwardType> awtype;//	"宝箱里奖励类型，1：欧洋币  2 复活币 3：小A首饰 4：小V首饰 5：小A装备 6：小V装备 7：小A衣服 8：小V衣服 9：附加技能",
	public List<int> award;//		"宝箱里奖励",
	public bool hasChest;//：false/true,	"宝箱是否拥有，false：没有宝箱，true：有宝箱"
	public string desc = string.Empty;
}
