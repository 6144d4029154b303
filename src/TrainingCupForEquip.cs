/*
 * A FreeWayForEquip subclass that adds no members, so it behaves identically.
 */
using UnityEngine;

public class TrainingCupForEquip : FreeWayForEquip {
    
}
