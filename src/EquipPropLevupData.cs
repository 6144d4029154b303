/*
 * Plain record holding an id and two integer level values.
 */
using UnityEngine;
public class EquipPropLevupData{
    public int id;
    public int levProp1;
    public int levProp2;
}
