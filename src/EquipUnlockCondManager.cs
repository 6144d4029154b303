/*
 * A plain class, not a Unity component, with only a public parameterless constructor.
 */
using UnityEngine;

public class EquipUnlockCondManager
{

    public EquipUnlockCondManager(){}

   
}
