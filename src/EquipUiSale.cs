/*
 * A MonoBehaviour component that holds no state and defines only a public constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class EquipUiSale : MonoBehaviour {

    public EquipUiSale(){}

}
