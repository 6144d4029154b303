/*
 * Base panel that previews one equip item, with virtual hooks for subclasses to supply data,
 * buttons and push logic. LoadEquipInfo gets equipData through GetEquip and then builds the panel
 * from it: a characteristic line, one property row per non-stability level entry, the level show
 * and the name. SetErulerObj swaps the 3D model shown under rtCamera for the given equip type.
 * Closing is one-shot through isClose and pops the UI border.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EquipPush : MonoBehaviour {
	public GameObject palPropItem;
	public GameObject rtCamera;
	public GameObject palMask;
	public Canvas cvsUI;
	public EquipComeShow equipShow;

	protected EquipType equipType;
	protected GameObject erulerObj;
	protected EquipData equipData;
	public Text txtCharacteristic;

	protected GameObject callBackLayer;
	protected LayerIndex layerIndex;
	protected GameObject callBackBorder;

    /// <summary>
    /// Set on the first close click so later clicks return early; nothing here resets it.
    /// </summary>
    protected bool isClose;

	public virtual bool CheckPush() {
		return true;
	}

	public void SetCallBackLayer(GameObject layer, LayerIndex layerIdx) {
		callBackLayer = layer;
		layerIndex = layerIdx;
	}

	protected virtual void PushEquip(EquipType type) {

	}

	protected virtual void GetEquip(EquipType type) {
		// Looks up the recommended equip for the equipType field and stores it in equipData, which
		// LoadEquipInfo reads afterwards.
		equipData = EquipDataManager.GetRecommendEquip (equipType);
	}

	protected void LoadEquipInfo(EquipType equipType) {
		// Must come first, because every step below reads equipData.
		GetEquip (equipType);
		string pathSprite = UIBaseManager.GetUiSpritePath ("EquipShop/");
		pathSprite += equipData.itemPath;
		if (txtCharacteristic != null) {
			if (equipData.chrct != EquipCharacteristic.none) {
				txtCharacteristic.gameObject.SetActive (true);
				txtCharacteristic.text = EquipDataManager.GetChrctDesc (equipData);
			} else {
				txtCharacteristic.gameObject.SetActive (false);
			}
		}
		//立绘符文属性
		GameObject obj = transform.Find ("palProp").gameObject;
		// Destroy takes effect at the end of the frame, so childCount stays the same during this
		// loop and every old row gets removed.
		for (int j = 0; j < obj.transform.childCount; j++) {
			Destroy (obj.transform.GetChild (j).gameObject);
		}
		for (int i = 0; i < equipData.levelDataList.Count; i++) {
			// Stability gets no row.
			if (equipData.levelDataList[i].propType == (int)PropType.stability) {
				continue;
			}
			int typeInt = equipData.levelDataList [i].propType;
			GameObject propObj = GameObject.Instantiate (palPropItem) as GameObject;
			propObj.transform.SetParent (obj.transform, false);
			PropTypeData propTypeData = EquipDataManager.GetPropTypeData (typeInt);
			Text txtProp = propObj.transform.Find ("txtPropItem").GetComponent<Text> ();
			txtProp.text = propTypeData.name;
			float val = EquipDataManager.GetEquipPropData (equipData, (PropType)typeInt);
			Slider sld = propObj.transform.Find ("sldPropItem").GetComponent<Slider> ();
			// Fill is the entry's level divided by the number of levels defined for its prop type.
			// For example, level 3 of 5 gives 0.6. The float casts prevent integer division from
			// truncating to 0.
			sld.value = (float)equipData.levelDataList[i].level / (float)propTypeData.levelDataList.Count;
			Text txtPercent = propObj.transform.Find ("txtPercent").GetComponent<Text> ();
			txtPercent.text = EquipDataManager.GetPropDataDesc((PropType)typeInt, val);
			//加载属性图标
            Image imgEffect = propObj.transform.Find("imgEffect").GetComponent<Image>();
			UIBaseManager.SetPropEffectSprite ((PropType)typeInt, ref imgEffect);
		}
		//立绘等级
		equipShow.StartShow(equipData);
		//名称
		if (transform.Find ("txtName") != null) {
			Text txtName = transform.Find ("txtName").GetComponent<Text> ();
			txtName.text = equipData.name;
		}
	}

	protected virtual void LoadButton() {

	}

	protected virtual void SetErulerObj (EquipType equipType, bool isDestroy = true) {
		// Hides the previous model. When isDestroy is set, it also clears the equip instances
		// placed under its Animater.
		if (erulerObj) {
			erulerObj.SetActive (false);
			if (isDestroy) {
				GameObject character = erulerObj.transform.Find ("Animater").gameObject;
				for (int i = 0; i < character.transform.childCount; i++) {
					Destroy (character.transform.GetChild (i).gameObject);
				}		
			}
		}
		EquipData equipData = EquipDataManager.GetRecommendEquip (equipType);
		// Bow and arrow both create fileName[0] under the Animater and scale the model uniformly
		// by shopScale.
		if (equipType == EquipType.bow) {
			erulerObj = rtCamera.transform.Find ("ErulerBow").gameObject;
			GameObject character = erulerObj.transform.Find ("Animater").gameObject;
			GameObject equipObj = ResourceManager.CreateEquip (equipData.fileName[0]);
			equipObj.transform.SetParent (character.transform, false);
			equipObj.transform.localPosition = Vector3.zero;
			erulerObj.transform.localScale = new Vector3 (equipData.shopScale, equipData.shopScale, equipData.shopScale);
		} else if (equipType == EquipType.arrow) {
			erulerObj = rtCamera.transform.Find ("ErulerArrow").gameObject;
			GameObject character = erulerObj.transform.Find ("Animater").gameObject;
			GameObject equipObj = ResourceManager.CreateEquip (equipData.fileName[0]);
			equipObj.transform.SetParent (character.transform, false);
			equipObj.transform.localPosition = Vector3.zero;
			erulerObj.transform.localScale = new Vector3 (equipData.shopScale, equipData.shopScale, equipData.shopScale);
		} else if (equipType == EquipType.gear) {
			erulerObj = rtCamera.transform.Find ("ErulerGlave").gameObject;
			// Each fileName entry maps to child "Glaves" plus its index plus one, so entry 0 maps
			// to Glaves1. An empty entry hides that piece. Any other entry loads its material from
			// Resources.
			for (int i = 0; i < equipData.fileName.Count; i++) {
				string p = "Glaves" + (i + 1);
				GameObject propObj = erulerObj.transform.Find ("Animater").Find ("wolfarms_skin_new").
					Find (p).gameObject;
				if (equipData.fileName [i] == string.Empty) {
					propObj.SetActive (false);
				} else {
					propObj.SetActive (true);
					string path = ResourceManager.pathGamePref + "character/Materials/" + equipData.fileName [i];
					propObj.GetComponent<SkinnedMeshRenderer>().material = Resources.Load(path,typeof(Material)) as Material;
				}
			}
		} else if (equipType == EquipType.sight) {

		}
		// Shows whatever erulerObj holds now. For sight that is the previous object, because no
		// branch replaced it.
		erulerObj.SetActive (true);
	}

	public void CloseBorder() {
		// Pops the border, hides the mask if one is set, and turns particles back on.
		UIBaseManager.PopBorder ();
		if (palMask != null) {
			palMask.SetActive (false);
		}
		UIBaseManager.ShowParticles(true);
	}

	public virtual void ClickBtnClose() {
        if(isClose == true){ return; }
        isClose = true;
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // Reads equipData.umengID, so equip info must be loaded before close is clicked.
        UmengTrack.Track(UmengTrack.TRACK_ID.tryEquip, 0, "exit", equipData.umengID, 0f, 0f);
		CloseBorder ();
	}
}
