/*
 * Holds the equipment configuration: the ids given to a new player and one EquipData per item,
 * which EquipComeShow reads for its type and file names.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipConfData
{
    public List<int> newPlayerEquipId;
    public List<EquipData> equipDataList;
}

public class EquipData
{
    public int id;

    public EquipType type;

    public string name;

    public CurrencyType currency;

    public int price;

    /// <summary>
    /// For gear, entry i styles the part GlavesN, where N = i + 1, and an empty entry hides that
    /// part. Other types create their model from entry 0 only.
    /// </summary>
    public List<string> fileName;

    public string itemPath;

    public List<EquipsPropLevData> levelDataList;

    public int speedUpType;

    public int isThreshold;

    public int unlock;

    public int levpush;

    public int star;

    public int isSpec;

    public string desc=string.Empty;

    public float shopScale=1;

    public EquipUnlockCond unlockCond;
    public int requied;

    public string umengID = string.Empty;

    // 箭专用
    public Vector3 arrowOffset = new Vector3(0, 0, 0);
    // 手臂专用
    public Vector3 armOffset = new Vector3(0, 0, 0);

    public EquipCharacteristic chrct;

    public int chrctCond = -1;

    public int chrctEffect;
}
