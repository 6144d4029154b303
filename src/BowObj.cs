/*
 * Empty MonoBehaviour; adding it gives a GameObject no behaviour.
 */
using UnityEngine;

public class BowObj : MonoBehaviour {

}
