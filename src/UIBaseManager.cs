/*
 * Keeps UI navigation state for the game in static fields and supplies shared DOTween animation
 * and sprite helpers. Each push method removes any earlier copy of the name, appends it with a
 * "need start callback" flag, and then navigates by one of three routes: switching a canvas
 * through UiCvsManager, loading a scene through SceneOperator, or loading "MainMenu"
 * asynchronously. The back methods pop the top entry and show the new top. Popup borders are kept
 * on a second stack of BorderInfo records so each pop can replay the opposite of its show
 * animation. UiInit resets per-scene state, and SetCvsManager must run before any canvas-based
 * navigation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIBaseManager {

	/// <summary>
	/// Assigned only by UiInit; it can be null because UiInit's argument defaults to null.
	/// </summary>
	public static Image	palMask;
	/// <summary>
	/// Navigation stack whose last element is the current UI. It runs in parallel with
	/// listNessBeginCallBack: every push and pop method changes both lists together, so index i in
	/// one belongs to index i in the other.
	/// </summary>
	static List<string> listUI = new List<string>();
	static List<BorderInfo> listBorder = new List<BorderInfo>();
	/// <summary>
	/// The start-callback flag for the listUI entry at the same index. The back methods overwrite
	/// the flag of the entry they return to.
	/// </summary>
	static List<bool>		listNessBeginCallBack = new List<bool>();
	/// <summary>
	/// UiInit resets this flag and isBottomBan to false. The other code shown only declares them.
	/// </summary>
	public static bool isTopBan = false;
	public static bool isBottomBan = false;
	public static bool isShowStrength = false;
	/// <summary>
	/// Records whether particles should be visible. Only the non-restore calls of ShowParticles and
	/// HideParticles change it; the restore calls read it.
	/// </summary>
	public static bool isParticlesShow = false;
	/// <summary>
	/// Holds the caller's own list object, not a copy. It is null until SetParticles runs, and
	/// UiInit sets it back to null.
	/// </summary>
	static List<GameObject> particles;
	/// <summary>
	/// Canvas switcher used by PushAndGotoCvs and BackAndHideCvs. It stays null until SetCvsManager
	/// is called.
	/// </summary>
	static UiCvsManager uiCvsManager;

	static Dictionary<string, int> jz;
	static Dictionary<string, int> ka;

	/// <summary>
	/// Resets per-scene state: the mask, both ban flags, the particle list and the border stack. It
	/// then re-checks trial equipment. The navigation stack is left untouched, so the history
	/// survives scene changes.
	/// </summary>
	public static void UiInit(Image uiMask = null){

		palMask = uiMask;
		isTopBan = false;
		isBottomBan = false;
		if(particles != null){

			// Clear empties the list object the caller passed to SetParticles, not only this
			// reference.
			particles.Clear();
			particles = null;
		}
		// Only the border records are dropped here. Border GameObjects already in the old scene
		// are not destroyed by this call.
		ResetBorderList();
		CheckTryEquipExpire();
	}

	/// <summary>
	/// Moves a name that is pushed again to the top instead of duplicating it. Both lists are cut
	/// at the same index to keep them aligned. Example: [A, B, C] followed by a push of B becomes
	/// [A, C] here and then [A, C, B]. Every push method calls this first, so each name appears at
	/// most once and IndexOf finding the first match is enough.
	/// </summary>
	private static void RemoveRedundantUi(string name){

		int i = listUI.IndexOf(name);
		if(i >= 0){

			listUI.RemoveAt(i);
			listNessBeginCallBack.RemoveAt(i);
		}
	}

	public static void SetCvsManager(UiCvsManager cvsManager){

		uiCvsManager = cvsManager;
	}
	/// <summary>
	/// Returns an empty string for an index at or past the end instead of throwing.
	/// </summary>
	public static string GetUiName(int index){

		if(index >= listUI.Count)
			return string.Empty;
		return listUI[index];
	}

	/// <summary>
	/// Returns an empty string when nothing has been pushed.
	/// </summary>
	public static string GetTopUiName(){

		if(listUI.Count == 0)
			return string.Empty;
		return listUI[listUI.Count - 1];
	}

	/// <summary>
	/// Navigates inside the current scene by asking uiCvsManager to show the named canvas. The
	/// stack is updated before the switch, so the new canvas can read GetTopUiName during its own
	/// setup.
	/// </summary>
	public static void PushAndGotoCvs(string uiName, bool isUseSound = true, bool isNeedCallback = false){

		RemoveRedundantUi(uiName);
		listUI.Add(uiName);
		listNessBeginCallBack.Add(isNeedCallback);
		if(isUseSound){

			MusicManager.PlaySoundWithEvent(SoundEvent.goNextSence);
		}
		uiCvsManager.GotoUi(uiName);
	}
	/// <summary>
	/// Unlike PushAndGoto, the scene loaded is always "MainMenu". uiName only goes onto the stack,
	/// where code running after the load can read it with GetTopUiName.
	/// </summary>
	public static void PushAndGotoSenceCvs(string uiName, bool isUseSound = true, bool isNeedCallback = false){

		RemoveRedundantUi(uiName);
		listUI.Add(uiName);
		listNessBeginCallBack.Add(isNeedCallback);
		if(isUseSound){

			MusicManager.PlaySoundWithEvent(SoundEvent.goNextSence);
		}
		SceneOperator.GotoScene("MainMenu");
	}

	/// <summary>
	/// Async form of PushAndGotoSenceCvs. Sound is off by default, and the returned AsyncOperation
	/// lets the caller watch progress or delay activation.
	/// </summary>
	public static AsyncOperation PushCvsAndLoadSenceAsync(string uiName, bool isUseSound = false, bool isNeedCallback = false){

		RemoveRedundantUi(uiName);
		listUI.Add(uiName);
		listNessBeginCallBack.Add(isNeedCallback);
		if(isUseSound){

			MusicManager.PlaySoundWithEvent(SoundEvent.goNextSence);
		}
		return SceneManager.LoadSceneAsync("MainMenu");
	}

	/// <summary>
	/// Records a name without playing a sound or navigating. Use it when the caller shows the UI
	/// itself. The flag is appended before the name, which leaves both lists aligned all the same.
	/// </summary>
	public static void PushUiName(string uiName, bool isNeedCallback = false){

		RemoveRedundantUi(uiName);
		listNessBeginCallBack.Add(isNeedCallback);
		listUI.Add(uiName);
	}
	/// <summary>
	/// Loads a scene whose name equals the UI name pushed, so the UI name must also be a valid
	/// scene name.
	/// </summary>
	public static void PushAndGoto(string uiName, bool isUseSound = true, bool isNeedCallback = false){

		RemoveRedundantUi(uiName);
		listUI.Add(uiName);
		listNessBeginCallBack.Add(isNeedCallback);
		if(isUseSound){

			MusicManager.PlaySoundWithEvent(SoundEvent.goNextSence);
		}
		SceneOperator.GotoScene(uiName);
	}

	public static void PushAndGotoWithoutSound(string uiName, bool isNeedCallback = false){

		RemoveRedundantUi(uiName);
		listUI.Add(uiName);
		listNessBeginCallBack.Add(isNeedCallback);
		SceneOperator.GotoScene(uiName);
	}

	/// <summary>
	/// Reads the flag of the current top entry. The stack must not be empty, because index Count -
	/// 1 on an empty list throws.
	/// </summary>
	public static bool IsNeedStartCallBack(){

		return listNessBeginCallBack[listNessBeginCallBack.Count - 1];
	}

	/// <summary>
	/// Clears the top flag after the callback has run, so a later check of IsNeedStartCallBack for
	/// the same entry returns false.
	/// </summary>
	public static void ExecNeedStartCallBackEnd(){

		listNessBeginCallBack[listNessBeginCallBack.Count - 1] = false;
	}

	/// <summary>
	/// Pops the current scene and loads the one beneath it, passing isNeedCallbak as that entry's
	/// new flag. Example: [Main, Shop] becomes [Main], Main's flag is set, and GotoScene("Main")
	/// runs. With one entry or none nothing is popped; the game is asked to exit only when
	/// GameConfig.isUseSDK is set.
	/// </summary>
	public static void BackAndRemove(bool isNeedCallbak = false){

		MusicManager.PlaySoundWithEvent(SoundEvent.backNextSence);
		if(listUI.Count <= 1) {

			if(GameConfig.isUseSDK){
				GameSDKManager.s_instance.ExitGame();
			}
			return;
		}
		listUI.RemoveAt(listUI.Count - 1);
		listNessBeginCallBack.RemoveAt(listNessBeginCallBack.Count - 1);
		// Runs after the removal, so Count - 1 here points at the entry being returned to, not the
		// one just removed.
		listNessBeginCallBack[listNessBeginCallBack.Count - 1] = isNeedCallbak;
		SceneOperator.GotoScene(listUI[listUI.Count - 1]);
	}

	/// <summary>
	/// Same pop logic as BackAndRemove, but it returns by switching canvas inside the current scene
	/// instead of loading a scene.
	/// </summary>
	public static void BackAndHideCvs(bool isNeedCallbak = false){

		MusicManager.PlaySoundWithEvent(SoundEvent.backNextSence);
		if(listUI.Count <= 1) {

			if(GameConfig.isUseSDK){
				GameSDKManager.s_instance.ExitGame();
			}
			return;
		}
		listUI.RemoveAt(listUI.Count - 1);
		listNessBeginCallBack.RemoveAt(listNessBeginCallBack.Count - 1);
		listNessBeginCallBack[listNessBeginCallBack.Count - 1] = isNeedCallbak;
		uiCvsManager.GotoUi(listUI[listUI.Count - 1]);

	}

	/// <summary>
	/// Reloads the scene named by the top entry and leaves both stacks unchanged.
	/// </summary>
	public static void GotoCurUi(bool isNeedCallbak = false){

		SceneOperator.GotoScene(listUI[listUI.Count - 1]);
	}
	/// <summary>
	/// Pops the top entry without navigating or playing a sound. The stack must hold at least one
	/// entry.
	/// </summary>
	public static void RemoveCurUI(){

		listUI.RemoveAt(listUI.Count - 1);
		listNessBeginCallBack.RemoveAt(listNessBeginCallBack.Count - 1);
	}

	/// <summary>
	/// Walks the equipment type values 1, 2 and 3, cast from int. A type is handled only if it has
	/// a recommended item with a positive id. An item still in use whose trial CDManager reports as
	/// expired is marked expired, and the best owned item of that type is equipped. An item already
	/// marked expired gets the best owned item re-applied on every call, so the current equipment
	/// is corrected again after each UiInit.
	/// </summary>
	public static void CheckTryEquipExpire(){

		for(int i=1; i<4; i++){

			EquipType type = (EquipType)i;
			EquipData data = EquipDataManager.GetRecommendEquip(type);
			if(data != null && data.id > 0){

				if(EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.inUse){

					if(CDManager.IsEquipTryExpire(type)){

						EquipDataManager.ChangeRecommandStatus(type, EquipRecomStatus.expired);
						EquipData newBest = EquipDataManager.GetBestOwnedEquip(type);
						EquipDataManager.SetCurEquipId(type, newBest.id);
					}
				}else if(EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.expired){

					EquipData newBest = EquipDataManager.GetBestOwnedEquip(type);
					EquipDataManager.SetCurEquipId(type, newBest.id);
				}
			}
		}
	}

	/// <summary>
	/// Buttons that are not interactable are left unchanged. Each non-empty path replaces
	/// overrideSprite on one target: the button image, the child "imgName", or the child "imgBtm".
	/// Because overrideSprite is used, the base sprite stays assigned and can be restored by
	/// clearing the override. A path that does not resolve to a Sprite yields null through the as
	/// cast.
	/// </summary>
	public static void ChangeBtnStatus(Button btn, string pathBtn = "", string pathName = "", string pathBtm = ""){

		if(!btn.interactable)
			return;

		if(pathBtn != string.Empty){

			Image btnImg = btn.transform.GetComponent<Image>();
			btnImg.overrideSprite = Resources.Load(pathBtn, typeof(Sprite)) as Sprite;
		}

		if(pathName != string.Empty){

			Transform nameTrans = btn.transform.Find("imgName");
			// The null check on nameTrans lets buttons without an "imgName" child skip this step.
			Image btnName = nameTrans == null ? null : nameTrans.GetComponent<Image>();
			if(btnName != null){

				btnName.overrideSprite = Resources.Load(pathName, typeof(Sprite)) as Sprite;
			}
		}

		if(pathBtm != string.Empty){

			Image btnBtm = btn.transform.Find("imgBtm").GetComponent<Image>();
			if(btnBtm != null){

				btnBtm.overrideSprite = Resources.Load(pathBtm, typeof(Sprite)) as Sprite;
			}
		}
	}

	/// <summary>
	/// Enlarges the "imgName" child to 1.2 or returns it to 1. A null button, a non-interactable
	/// button, or a missing child is ignored.
	/// </summary>
	public static void ChangeBtnStatusScale(Button btn, bool isEnlarge = true){

		if(btn == null)
			return;
		
		if(!btn.interactable)
			return;

		Transform nameTrans = btn.transform.Find("imgName");
		Image btnName = nameTrans == null ? null : nameTrans.GetComponent<Image>();
		if(btnName == null)
			return;

		if(isEnlarge){

			btnName.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}else{

			btnName.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Scales the whole button to 1.05 on x and y while z stays at 1. Calling it again with false
	/// restores scale 1.
	/// </summary>
	public static void MakeBtnScale(Button btn, bool isEnlarge){

		if(btn == null)
			return;
		
		if(!btn.interactable)
			return;
		
		if(isEnlarge){

			btn.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
		}else{

			btn.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Forgets all border records. It does not destroy or animate the border objects themselves.
	/// </summary>
	public static void ResetBorderList(){

		listBorder.Clear();
	}
	public static void OnDisableProc(){

	}

	/// <summary>
	/// Instantiates a border prefab, parents it with worldPositionStays false so its prefab-local
	/// layout is kept, and records it for PopBorder or PopRemoveBorder. The instance's own name is
	/// stored because the pop methods find the object again with GameObject.Find, which only finds
	/// active objects. initPosY keeps the prefab's starting local Y: flyFromTop animates to Y=0 and
	/// the pop animates back to initPosY. isRemoveWhenExit is set so that PopBorder destroys it.
	/// </summary>
	public static GameObject PushNewBorder(string borderName, Transform parent, BorderShowMode showMode = BorderShowMode.flyFromTop, MonoBehaviour self = null){

		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
		BorderInfo borderInfo = new BorderInfo();
		GameObject borderObj = ResourceManager.CreateUiObj(borderName);
		borderObj.transform.SetParent(parent, false);
		borderInfo.name = borderObj.name;

		// An optional "borderMask" child is shown while the border is open. The pop methods hide
		// it again.
		Transform maskTrans = borderObj.transform.Find("borderMask");
		if(maskTrans != null)
			maskTrans.gameObject.SetActive(true);

		borderInfo.initPosY = borderObj.transform.localPosition.y;
		borderInfo.showMode = showMode;
		borderInfo.self = self;
		borderInfo.isRemoveWhenExit = true;
		listBorder.Add(borderInfo);
		if(showMode == BorderShowMode.flyFromTop){

			PushBorderPos(borderObj.GetComponent<Image>());
		}else if(showMode == BorderShowMode.scaleUp){

			PushBorderScale(borderObj.GetComponent<Image>());
		}
		return borderObj;
	}

	/// <summary>
	/// Shows a border that already exists in the scene, found by name, instead of creating one.
	/// isRemoveWhenExit is not set here, so whether PopBorder destroys the object depends on
	/// BorderInfo's own initial value.
	/// </summary>
	public static void PushBorder(string borderName, BorderShowMode showMode = BorderShowMode.flyFromTop, MonoBehaviour self = null){

		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
		BorderInfo borderInfo = new BorderInfo();
		borderInfo.name = borderName;
		Image border = GameObject.Find(borderInfo.name).GetComponent<Image>();

		Transform maskTrans = border.transform.Find("borderMask");
		if(maskTrans != null)
			maskTrans.gameObject.SetActive(true);

		borderInfo.initPosY = border.transform.localPosition.y;
		borderInfo.showMode = showMode;
		borderInfo.self = self;
		listBorder.Add(borderInfo);
		if(showMode == BorderShowMode.flyFromTop){

			PushBorderPos(border);
		}else if(showMode == BorderShowMode.scaleUp){

			PushBorderScale(border);
		}
	}
		
	/// <summary>
	/// Closes the top border with its matching out animation and always destroys it. The 1 s
	/// destroy delay is longer than both out animations (0.5 s and 0.3 s), so they can finish
	/// first. An empty stack is a no-op.
	/// </summary>
	public static void PopRemoveBorder(){

		if(listBorder.Count == 0)
			return;
		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
		BorderInfo borderInfo = listBorder[listBorder.Count - 1];
		Image border = GameObject.Find(borderInfo.name).GetComponent<Image>();

		Transform maskTrans = border.transform.Find("borderMask");
		if(maskTrans != null)
			maskTrans.gameObject.SetActive(false);

		if(borderInfo.showMode == BorderShowMode.flyFromTop){

			PopBorderPos(border, borderInfo.initPosY);
		}else if(borderInfo.showMode == BorderShowMode.scaleUp){

			PopBorderScale(border);
		}
		// The record is removed only after PopBorderScale has run, because that method reads the
		// top of listBorder.
		listBorder.RemoveAt(listBorder.Count - 1);
		GameObject.Destroy(border.gameObject, 1f);
	}

	/// <summary>
	/// Same as PopRemoveBorder, except that the object is destroyed after 0.3 s and only when
	/// isRemoveWhenExit is set. Otherwise it stays in the scene for reuse by PushBorder.
	/// </summary>
	public static void PopBorder(){

		if(listBorder.Count == 0)
			return;
		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
		BorderInfo borderInfo = listBorder[listBorder.Count - 1];
		Image border = GameObject.Find(borderInfo.name).GetComponent<Image>();

		Transform maskTrans = border.transform.Find("borderMask");
		if(maskTrans != null)
			maskTrans.gameObject.SetActive(false);

		if(borderInfo.showMode == BorderShowMode.flyFromTop){

			PopBorderPos(border, borderInfo.initPosY);
		}else if(borderInfo.showMode == BorderShowMode.scaleUp){

			PopBorderScale(border);
		}
		listBorder.RemoveAt(listBorder.Count - 1);
		if(borderInfo.isRemoveWhenExit)
		GameObject.Destroy(border.gameObject, 0.3f);
	}

	/// <summary>
	/// Removes the first record whose name matches, anywhere in the stack, and plays its out
	/// animation. It neither hides "borderMask" nor destroys the object. The sound plays even when
	/// no record matches.
	/// </summary>
	public static void RemoveBorder(string borderName){

		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
		for(int i=0; i<listBorder.Count; i++){

			if(borderName == listBorder[i].name){
				
				BorderInfo borderInfo = listBorder[i];
				Image border = GameObject.Find(borderInfo.name).GetComponent<Image>();
				if(borderInfo.showMode == BorderShowMode.flyFromTop){

					PopBorderPos(border, borderInfo.initPosY);
				}else if(borderInfo.showMode == BorderShowMode.scaleUp){

					PopBorderScale(border);
				}
				listBorder.RemoveAt(i);
				break;
			}
		}
	}
	
	public static int GetBorderCount(){

		return listBorder.Count;
	}

	/// <summary>
	/// Returns null when no border is open, so callers must check the result.
	/// </summary>
	public static BorderInfo GetCurBorderInfo(){

		if(listBorder.Count == 0)
			return null;
		return listBorder[listBorder.Count - 1];
	}

	/// <summary>
	/// Tweens local Y to 0 over 0.5 s. SetUpdate(true) makes the tween ignore Time.timeScale, so
	/// borders still animate while the game is paused. OutBack overshoots slightly before it
	/// settles.
	/// </summary>
	private static void PushBorderPos(Image border){ 

		Tween tween = border.GetComponent<Image>().rectTransform.DOLocalMoveY(0, 0.5f, false);
		tween.SetUpdate(true);
		tween.SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Reverse of PushBorderPos: moves back to the Y recorded at push time, using InBack, which
	/// pulls back slightly before it leaves.
	/// </summary>
	private static void PopBorderPos(Image border, float posY){ 

		Tween tween = border.GetComponent<Image>().rectTransform.DOLocalMoveY(posY, 0.5f, false);
		tween.SetUpdate(true);
		tween.SetEase(Ease.InBack);
	}
		
	/// <summary>
	/// Starts at 0.01 rather than 0 and grows to full size in 0.3 s, independent of timeScale.
	/// </summary>
	public static void PushBorderScale(Image border){ 

		border.gameObject.SetActive(true);
		border.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		Tween tween = border.rectTransform.DOScale(1, 0.3f);
		tween.SetUpdate(true);
		tween.SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Shrinks to scale 0 in 0.3 s, independent of timeScale. The object stays active; the caller
	/// decides whether to destroy it.
	/// </summary>
	private static void PopBorderScale(Image border){ 

		float duration = 0.3f;
		Tween tween = border.rectTransform.DOScale(0, duration);
		tween.SetUpdate(true);
		tween.SetEase(Ease.InBack);

		BorderInfo borderInfo = listBorder[listBorder.Count - 1];

	}

	public static void EspaseProc(){

	}

	/// <summary>
	/// Closes the top border if one is open. Otherwise it goes back one canvas without setting a
	/// start callback.
	/// </summary>
	public static void EspaseToQuitProc(){

		if(listBorder.Count > 0){

			PopBorder();
		}else{

			BackAndHideCvs(false);
		}
	}

	/// <summary>
	/// Creates a text that pops from scale 0.1 to 1 in 0.5 s and then fades to alpha 0 over 1.5 s,
	/// about 2 s in total. Append chains the two, so the fade starts only after the scale ends. The
	/// object is not destroyed here; the caller owns the returned Text.
	/// </summary>
	public static Text TextFadeIn(string textName, Transform transform, string strContent = ""){
		
		Text text = ResourceManager.CreateUiObj(textName).GetComponent<Text>();
		text.transform.SetParent(transform, false);
		if(strContent != string.Empty)
			text.text = strContent;
		Sequence seqText = DOTween.Sequence();

		//fade in
		text.gameObject.SetActive(true);
		text.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Tween twScale = text.transform.DOScale(1f, 0.5f);
		twScale.SetUpdate(true);
		twScale.SetEase(Ease.InOutBack);

		//fade out.........
		Tween twFadeOut = text.DOFade(0, 1.5f);
		twFadeOut.SetEase(Ease.InQuad);
		
		seqText.Append(twScale);
		seqText.Append(twFadeOut);
		seqText.SetAutoKill();
		return text;
	}

	/// <summary>
	/// DOLocalMoveY takes an absolute target, so the image ends at local Y = moveDist whatever its
	/// prefab Y was. Join runs the scale from 0.3 to 1 at the same time as the move.
	/// </summary>
	public static Image ImageScaleOut(string textName, Transform transform, float moveDist, float moveTime = 0.3f){

		Image image = ResourceManager.CreateUiObj(textName).GetComponent<Image>();
		image.transform.SetParent(transform, false);
		Sequence seqText = DOTween.Sequence();

		image.gameObject.SetActive(true);
		image.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		Tween twPos = image.transform.DOLocalMoveY(moveDist, moveTime, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);

		Tween twScale = image.transform.DOScale(1, 0.3f);
		twScale.SetAutoKill();
		twScale.SetEase(Ease.OutBack);

		seqText.Append(twPos);
		seqText.Join(twScale);
		seqText.SetAutoKill();
		return image;
	}


	/// <summary>
	/// The move target is the absolute local Y moveDist. The text then fades over 1 s after the
	/// move completes.
	/// </summary>
	public static Text TextMoveUp(string textName, Transform transform, float moveDist, string strContent = "", float moveTime = 0.5f){

		Text text = ResourceManager.CreateUiObj(textName).GetComponent<Text>();
		text.transform.SetParent(transform, false);
		if(strContent != string.Empty)
			text.text = strContent;
		Sequence seqText = DOTween.Sequence();

		//fade in
		text.gameObject.SetActive(true);
		Tween twPos = text.transform.DOLocalMoveY(moveDist, moveTime, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);

		//fade out.........
		Tween twFadeOut = text.DOFade(0, 1f);
		twFadeOut.SetEase(Ease.InQuad);

		seqText.Append(twPos);
		seqText.Append(twFadeOut);
		seqText.SetAutoKill();
		return text;
	}
	/// <summary>
	/// Moves a created image to the absolute local Y moveDist without fading. When strContent is
	/// non-empty, it is written to a child named "Text".
	/// </summary>
	public static Image TextBtmMoveUp(string textName, Transform transform, float moveDist, string strContent = "", float moveTime = 0.5f){

		Image image = ResourceManager.CreateUiObj(textName).GetComponent<Image>();
		image.transform.SetParent(transform, false);
		if(strContent != string.Empty)
			image.transform.Find("Text").GetComponent<Text>().text = strContent;
		Sequence seqText = DOTween.Sequence();

		//fade in
		image.gameObject.SetActive(true);
		Tween twPos = image.transform.DOLocalMoveY(moveDist, moveTime, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);

		seqText.Append(twPos);
		seqText.SetAutoKill();
		return image;
	}

	/// <summary>
	/// Same move as the overload above, but on an existing image that the caller supplies.
	/// </summary>
	public static Image TextBtmMoveUp(Image img, float moveDist, float moveTime = 0.5f){

		Sequence seqText = DOTween.Sequence();

		//fade in
		img.gameObject.SetActive(true);
		Tween twPos = img.transform.DOLocalMoveY(moveDist, moveTime, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);

		seqText.Append(twPos);
		seqText.SetAutoKill();
		return img;
	}

	/// <summary>
	/// Here the target is relative: it places the text at initPos and then rises by moveDist.
	/// Example: initPos.y = 20 and moveDist = 50 end at Y 70. It loads by full resource path
	/// instead of by UI object name.
	/// </summary>
	public static Text TextMoveUp(string path, Transform transform, float moveDist, string strContent = "", Vector3 initPos = new Vector3(), float moveTime = 0.5f){

		Text text = ResourceManager.CreateGameObjFullPath(path).GetComponent<Text>();
		text.transform.SetParent(transform, false);
		text.transform.localPosition = initPos;
		if(strContent != string.Empty)
			text.text = strContent;
		Sequence seqText = DOTween.Sequence();

		//fade in
		text.gameObject.SetActive(true);
		float targetY = moveDist + initPos.y;
		Tween twPos = text.transform.DOLocalMoveY(targetY, moveTime, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);

		//fade out.........
		Tween twFadeOut = text.DOFade(0, 1.0f);
		twFadeOut.SetEase(Ease.InQuad);

		seqText.Append(twPos);
		seqText.Append(twFadeOut);
		seqText.SetAutoKill();
		return text;

	}

	/// <summary>
	/// With isUseInitPos, initPos is a world position (transform.position), and the rise is
	/// measured from the local Y that results. Every active Image and Text under the object, the
	/// root included, starts fading at 1.0 s on the sequence timeline. After the 0.5 s move this
	/// leaves a 0.5 s hold, so the whole effect lasts about 2 s.
	/// </summary>
	public static Text TextArrMoveUp(string textName, Transform transform, float moveDist, string strContent = "", bool isUseInitPos = false, Vector3 initPos = new Vector3()){

		Text text = ResourceManager.CreateUiObj(textName).GetComponent<Text>();
		text.transform.SetParent(transform, false);
		if(strContent != string.Empty)
			text.text = strContent;
		Sequence seqText = DOTween.Sequence();

		//fade in
		text.gameObject.SetActive(true);
		if(isUseInitPos)
			text.transform.position = initPos;
		float targetY = text.transform.localPosition.y + moveDist;
		Tween twPos = text.transform.DOLocalMoveY(targetY, 0.5f, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);
		seqText.Append(twPos);

		Image[] imgArr = text.GetComponentsInChildren<Image>();
		for(int i=0; i<imgArr.Length; i++){

			Tween twFadeOut = imgArr[i].DOFade(0, 1f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			// Insert uses an absolute time in the sequence, so all fades start together at 1.0 s
			// whatever order they were added in.
			seqText.Insert(1.0f, twFadeOut);
		}

		Text[] txtArr = text.GetComponentsInChildren<Text>();
		for(int i=0; i<txtArr.Length; i++){

			Tween twFadeOut = txtArr[i].DOFade(0, 1f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}
			
		seqText.SetAutoKill();
		return text;
	}
	/// <summary>
	/// Same as TextArrMoveUp, except that initPos is applied as a local position.
	/// </summary>
	public static Image ImageArrMoveUp(string textName, Transform transform, float moveDist, bool isUseInitPos = false, Vector3 initPos = new Vector3()){
		
		Image image = ResourceManager.CreateUiObj(textName).GetComponent<Image>();
		image.transform.SetParent(transform, false);
		Sequence seqText = DOTween.Sequence();
		
		//fade in
		image.gameObject.SetActive(true);
		if(isUseInitPos)
			image.transform.localPosition = initPos;
		float targetY = image.transform.localPosition.y + moveDist;
		Tween twPos = image.transform.DOLocalMoveY(targetY, 0.5f, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);
		seqText.Append(twPos);
		
		Image[] imgArr = image.GetComponentsInChildren<Image>();
		for(int i=0; i<imgArr.Length; i++){
			
			Tween twFadeOut = imgArr[i].DOFade(0, 1f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}
		
		Text[] txtArr = image.GetComponentsInChildren<Text>();
		for(int i=0; i<txtArr.Length; i++){
			
			Tween twFadeOut = txtArr[i].DOFade(0, 1f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}
		
		seqText.SetAutoKill();
		return image;
	}

	/// <summary>
	/// Adds a half turn about Y to the given angles: +180, or -180 when isNative is set. Example:
	/// (0, 30, 0) gives a target of (0, 210, 0). RotateMode.Fast takes the shortest path to the
	/// target.
	/// </summary>
	public static void MakeobjRotate(GameObject obj, Vector3 erlurAngel, float duration, bool isNative = false){

		Vector3 angle = new Vector3(0, 180, 0);
		if(isNative){

			angle.y = -180;
		}
		Vector3 target = erlurAngel + angle;
		Tween twPos = obj.GetComponent<Image>().rectTransform.DORotate(target, duration, RotateMode.Fast);
	}

	/// <summary>
	/// Rotates the object's image RectTransform to an absolute quaternion over the given duration.
	/// </summary>
	public static void MakeobjRotate(GameObject obj, Quaternion quaternion, float duration){

		Tween twPos = obj.GetComponent<Image>().rectTransform.DORotateQuaternion(quaternion, duration);
		twPos.SetAutoKill();
	}
	/// <summary>
	/// Moves to targetPos in the parent's local space with the supplied ease.
	/// </summary>
	public static void FlyOut(GameObject obj, Vector3 targetPos, float duration, Ease ease){
		
		Tween twPos = obj.GetComponent<Image>().rectTransform.DOLocalMove(targetPos, duration);
		twPos.SetEase(ease);
		twPos.SetAutoKill();
	}

	/// <summary>
	/// Grows from 0.1 to 1 while the image fades toward alpha 1. Join makes both run at once. Alpha
	/// is not reset first, so an image that is already opaque only scales.
	/// </summary>
	public static void FadeInAndScale(GameObject obj, float duration){

		Sequence seqFI = DOTween.Sequence();

		//fade in
		obj.SetActive(true);
		obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Tween twS = obj.transform.DOScale(1, duration);
		twS.SetUpdate(true);
		twS.SetEase(Ease.InOutBack);
		Tween twFadeIn = obj.GetComponent<Image>().DOFade(1f, duration);
		twFadeIn.SetEase(Ease.InQuad);

		seqFI.Append(twS);
		seqFI.Join(twFadeIn);
		seqFI.SetAutoKill();
	}

	public static void FadeOut(GameObject obj, float duration){

		Tween twFadeOut = obj.GetComponent<Image>().DOFade(0, duration);
		twFadeOut.SetEase(Ease.InQuad);
	}

	/// <summary>
	/// Fade and shrink to zero run together. Only the shrink uses the ease argument; the fade
	/// always uses InQuad.
	/// </summary>
	public static void FadeOutScale(GameObject obj, float duration, Ease ease){
		
		Tween twFadeOut = obj.GetComponent<Image>().DOFade(0, duration);
		twFadeOut.SetEase(Ease.InQuad);
		
		Tween twFadeToSmall = obj.GetComponent<Image>().rectTransform.DOScale(new Vector3(0f, 0f, 0f), duration);
		twFadeToSmall.SetEase(ease);
		
		Sequence seqFadeOut = DOTween.Sequence();
		seqFadeOut.Append(twFadeOut);
		seqFadeOut.Join(twFadeToSmall);
		seqFadeOut.SetAutoKill();
	}

	/// <summary>
	/// Forces alpha to 0 first, so the fade always runs the full 0 to 1 range.
	/// </summary>
	public static void FadeIn(GameObject obj, float duration, Ease ease = Ease.InQuad){

		Image img = obj.GetComponent<Image>();
		Color color = img.color;
		color.a = 0f;
		img.color = color;
		Tween twFadeIn = obj.GetComponent<Image>().DOFade(1f, duration);
		twFadeIn.SetEase(ease);
	}

	/// <summary>
	/// Fades and scales from whatever the current alpha and scale are up to 1, both with the same
	/// ease.
	/// </summary>
	public static void FadeInScale(GameObject obj, float duration, Ease ease){
		
		Tween twFadeIn = obj.GetComponent<Image>().DOFade(1f, duration);
		twFadeIn.SetEase(ease);

		Tween twScale = obj.GetComponent<Image>().rectTransform.DOScale(new Vector3(1f, 1f, 1f), duration);
		twScale.SetEase(ease);
		
		Sequence seqFadeIn = DOTween.Sequence();
		seqFadeIn.Append(twFadeIn);
		seqFadeIn.Join(twScale);
		seqFadeIn.SetAutoKill();
	}
		
	/// <summary>
	/// Activates the object first. GetComponentsInChildren skips inactive objects by default, so
	/// calling it after activation is what lets this object's own Image and Text be found. Each
	/// fade to alpha 1 is linear and starts 1 s into the sequence.
	/// </summary>
	public static void ArrFideIn(GameObject obj, float duration, Ease ease){

		Sequence seqText = DOTween.Sequence();

		obj.SetActive(true);
		Image[] imgArr = obj.GetComponentsInChildren<Image>();
		for(int i=0; i<imgArr.Length; i++){
			
			Tween twFadeIn = imgArr[i].DOFade(1, duration);
			twFadeIn.SetUpdate(true);
			twFadeIn.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeIn);
		}
		
		Text[] txtArr = obj.GetComponentsInChildren<Text>();
		for(int i=0; i<txtArr.Length; i++){
			
			Tween twFadeIn = txtArr[i].DOFade(1, duration);
			twFadeIn.SetUpdate(true);
			twFadeIn.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeIn);
		}

		seqText.SetAutoKill();
	}
		
	/// <summary>
	/// Mirror of ArrFideIn: it fades every active Image and Text under the object to alpha 0,
	/// starting 1 s in. It also activates the object first.
	/// </summary>
	public static void ArrFideOut(GameObject obj, float duration, Ease ease){
		
		Sequence seqText = DOTween.Sequence();
		
		obj.SetActive(true);
		Image[] imgArr = obj.GetComponentsInChildren<Image>();
		for(int i=0; i<imgArr.Length; i++){
			
			Tween twFadeIn = imgArr[i].DOFade(0, duration);
			twFadeIn.SetUpdate(true);
			twFadeIn.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeIn);
		}
		
		Text[] txtArr = obj.GetComponentsInChildren<Text>();
		for(int i=0; i<txtArr.Length; i++){
			
			Tween twFadeIn = txtArr[i].DOFade(0, duration);
			twFadeIn.SetUpdate(true);
			twFadeIn.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeIn);
		}
		
		seqText.SetAutoKill();
	}

	/// <summary>
	/// Moves in world space, fades out and scales to targetScale at the same time, all with one
	/// ease.
	/// </summary>
	public static void MoveAndFideOut(GameObject obj, Vector3 targetPos, Vector3 targetScale, float duration, Ease ease = Ease.Linear){

		Image img = obj.GetComponent<Image>();
		Tween twPos = img.rectTransform.DOMove(targetPos, duration);
		twPos.SetEase(ease);
		Tween twFadeOut = img.DOFade(0, duration);
		twFadeOut.SetEase(ease);
		Tween twScaleup = img.rectTransform.DOScale(targetScale, duration);
		twScaleup.SetEase(ease);

		Sequence seqMoveFadeOut = DOTween.Sequence();
		seqMoveFadeOut.Append(twPos);
		seqMoveFadeOut.Join(twFadeOut);
		seqMoveFadeOut.Join(twScaleup);

		seqMoveFadeOut.SetAutoKill();
	}

	/// <summary>
	/// Moves in local space. MoveTo below does the same in world space.
	/// </summary>
	public static void LocalMoveTo(GameObject obj, Vector3 targetPos, float duration, Ease ease){

		Image img = obj.GetComponent<Image>();
		Tween twPos = img.rectTransform.DOLocalMove(targetPos, duration);
		twPos.SetEase(ease);

		twPos.SetAutoKill();
	}

	public static void MoveTo(GameObject obj, Vector3 targetPos, float duration, Ease ease){
		
		Image img = obj.GetComponent<Image>();
		Tween twPos = img.rectTransform.DOMove(targetPos, duration);
		twPos.SetEase(ease);
		
		twPos.SetAutoKill();
	}

	/// <summary>
	/// Deactivates every object in the list in order. A null entry would throw.
	/// </summary>
	public static void HideObjList(List<GameObject> objList){

		for(int i=0; i<objList.Count; i++){

			objList[i].SetActive(false);
		}
	}

	public static void ShowObjList(List<GameObject> objList){

		for(int i=0; i<objList.Count; i++){

			objList[i].SetActive(true);
		}
	}

	/// <summary>
	/// Clears the previously stored list, which is the previous caller's own list object, and keeps
	/// a reference to the new one rather than a copy.
	/// </summary>
	public static void SetParticles(List<GameObject> paticlelist){

		if(particles != null)
			particles.Clear();
		particles = paticlelist;
	}

	/// <summary>
	/// Only index -1, meaning all particles, is acted on. With isNeedRestore the particles are
	/// hidden only if isParticlesShow is true, and the flag is left as it was, so a later
	/// ShowParticles(true) brings them back. Without it the flag becomes false and all particles
	/// are hidden. The restore branch skips null entries.
	/// </summary>
	public static void HideParticles(bool isNeedRestore = false, int index = -1){
		if(particles == null)
			return;

		if(index == -1){

			if(isNeedRestore){

				if(isParticlesShow){

					for(int i=0; i<particles.Count; i++){

						if(particles[i] != null){

							particles[i].SetActive(false);
						}
					}
				}
			}else{

				isParticlesShow = false;
				for(int i=0; i<particles.Count; i++){

					particles[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Counterpart of HideParticles. With isRestore, the particles are re-shown only if
	/// isParticlesShow is still true. Without it the flag is set to true and every particle is
	/// activated.
	/// </summary>
	public static void ShowParticles(bool isRestore = false, int index = -1){
		if(particles == null)
			return;

		if(index == -1){
			if(isRestore){

				if(isParticlesShow){

					for(int i=0; i<particles.Count; i++){

						particles[i].SetActive(true);
					}
				}
			}else{

				isParticlesShow = true;
				for(int i=0; i<particles.Count; i++){

					particles[i].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Must be started with StartCoroutine on a MonoBehaviour. WaitForSeconds counts scaled time,
	/// so the delay does not elapse while Time.timeScale is 0.
	/// </summary>
	public static IEnumerator DestroyObjDelay(float delay, GameObject obj){

		yield return new WaitForSeconds(delay);
		GameObject.Destroy(obj);
	}

	public static IEnumerator ShowObjDelay(float delay, GameObject obj){

		yield return new WaitForSeconds(delay);
		obj.SetActive(true);
	}

	public static IEnumerator HideObjDelay(float delay, GameObject obj){

		yield return new WaitForSeconds(delay);
		obj.SetActive(false);
	}

	/// <summary>
	/// Sets the icon for gold, diamond or strength. Any other award type leaves the current sprite
	/// unchanged.
	/// </summary>
	public static void SetAwardTypeSprite(AwardType type, ref Image img){

		switch(type){

		case AwardType.gold:
			img.sprite = Resources.Load(GetUiSpritePath("public/ne_jb_2"), typeof(Sprite)) as Sprite;
			break;

		case AwardType.diamond:
			img.sprite = Resources.Load(GetUiSpritePath("public/ne_qb_1"), typeof(Sprite)) as Sprite;
			break;

		case AwardType.strength:
			img.sprite = Resources.Load(GetUiSpritePath("public/ne_nl_1"), typeof(Sprite)) as Sprite;
			break;

		}
	}

	/// <summary>
	/// Example: gold with 50 gives "+50 coins". Types not listed return an empty string.
	/// </summary>
	public static string GetAwardTypeString(AwardType type, int award){

		switch(type){

		case AwardType.gold:
			return "+" + award + " coins";

		case AwardType.diamond:
			return "+" + award + " diamond";

		case AwardType.strength:
			return "+" + award + " strength";

		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Activates the image, sets its alpha to 0, and fades it in with the given ease.
	/// </summary>
	public static void FideIn(Image img, float duration, Ease ease){

		img.gameObject.SetActive(true);
		Color color = img.color;
		color.a = 0f;
		img.color = color;
		Tween twFT = img.DOFade(1f, duration);
		twFT.SetEase(ease);
		twFT.SetAutoKill();
	}

	/// <summary>
	/// Builds a "btmAward" badge with the award icon and a "+ N" label (note the space, e.g. "+
	/// 50"). It sets the badge at local initPos, raises it by moveDist over 1 s, and from 1.0 s
	/// fades every active child over 0.5 s, about 1.5 s in total. ShowAwardCountDelay destroys it
	/// at exactly 1.5 s.
	/// </summary>
	public static Image AwardPromMoveUp(Transform transform, float moveDist, AwardType type, int award, Vector3 initPos = new Vector3()){

		Image image = ResourceManager.CreateUiObj("btmAward").GetComponent<Image>();
		image.transform.SetParent(transform, false);

		Image imgAward = image.transform.Find("imgAward").GetComponent<Image>();
		UIBaseManager.SetAwardTypeSprite(type, ref imgAward);
		Text txtAward = image.transform.Find("txtAward").GetComponent<Text>();
		txtAward.text = "+ " + award;
		Sequence seqText = DOTween.Sequence();

		//fade in
		image.gameObject.SetActive(true);
		image.transform.localPosition = initPos;
		float targetY = image.transform.localPosition.y + moveDist;
		Tween twPos = image.transform.DOLocalMoveY(targetY, 1f, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);
		seqText.Append(twPos);

		Image[] imgArr = image.GetComponentsInChildren<Image>();
		for(int i=0; i<imgArr.Length; i++){

			Tween twFadeOut = imgArr[i].DOFade(0, 0.5f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}

		Text[] txtArr = image.GetComponentsInChildren<Text>();
		for(int i=0; i<txtArr.Length; i++){

			Tween twFadeOut = txtArr[i].DOFade(0, 0.5f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}
		
		seqText.SetAutoKill();
		return image;
	}

	// show the team world award
	public static Image AwardPromWorldMoveUp(Transform transform, float moveDist, AwardType type, int award, Vector3 initPos = new Vector3()){
		// Differs from AwardPromMoveUp only in applying initPos as a world position. The rise is
		// then measured from the local Y that results.
		Image image = ResourceManager.CreateUiObj("btmAward").GetComponent<Image>();
		image.transform.SetParent(transform, false);
		
		Image imgAward = image.transform.Find("imgAward").GetComponent<Image>();
		UIBaseManager.SetAwardTypeSprite(type, ref imgAward);
		Text txtAward = image.transform.Find("txtAward").GetComponent<Text>();
		txtAward.text = "+ " + award;
		Sequence seqText = DOTween.Sequence();
		
		//fade in
		image.gameObject.SetActive(true);
		image.transform.position = initPos;
		float targetY = image.transform.localPosition.y + moveDist;
		Tween twPos = image.transform.DOLocalMoveY(targetY, 1f, false);
		twPos.SetUpdate(true);
		twPos.SetEase(Ease.Linear);
		seqText.Append(twPos);
		
		Image[] imgArr = image.GetComponentsInChildren<Image>();
		for(int i=0; i<imgArr.Length; i++){
			
			Tween twFadeOut = imgArr[i].DOFade(0, 0.5f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}
		
		Text[] txtArr = image.GetComponentsInChildren<Text>();
		for(int i=0; i<txtArr.Length; i++){
			
			Tween twFadeOut = txtArr[i].DOFade(0, 0.5f);
			twFadeOut.SetUpdate(true);
			twFadeOut.SetEase(Ease.Linear);
			seqText.Insert(1.0f, twFadeOut);
		}
		
		seqText.SetAutoKill();
		return image;
	}

	/// <summary>
	/// The clone is parented under the target's parent, so its local position and the target's are
	/// in the same space. It starts at the source's world position. It moves to the target and
	/// scales by the ratio of the rect sizes. Example: a 200x100 source and a 100x100 target give x
	/// 0.5 and y 1. At the same time a separate sequence spins it a full turn in two 180 degree
	/// halves. The clone is destroyed after a fixed 1 s, not after the duration.
	/// </summary>
	public static void CloneFlyToTargetObj(GameObject srcObj, GameObject targetObj, MonoBehaviour whoDoIt, float duration = 0.8f, bool isDestroyLater = true){

		GameObject flyObj = GameObject.Instantiate(srcObj, targetObj.transform.parent);
		flyObj.transform.position = srcObj.transform.position;
		Image imgFO = flyObj.GetComponent<Image>();

		Tween twPosFO = imgFO.rectTransform.DOLocalMove(targetObj.transform.localPosition, duration);
		twPosFO.SetEase(Ease.Linear);
		twPosFO.SetAutoKill();

		//scale
		Image imgInAward = targetObj.GetComponent<Image>();

		float width = imgInAward.rectTransform.rect.width / imgFO.rectTransform.rect.width;
		float height = imgInAward.rectTransform.rect.height / imgFO.rectTransform.rect.height;
		Vector3 targetScale = new Vector3(width, height, duration);

		Tween twSacleFO = imgFO.rectTransform.DOScale(targetScale, duration);
		twSacleFO.SetEase(Ease.Linear);
		twSacleFO.SetAutoKill();

		Sequence seqMoveFade = DOTween.Sequence();
		seqMoveFade.Append(twPosFO);
		seqMoveFade.Join(twSacleFO);
		seqMoveFade.SetAutoKill();

		// This sequence is separate from seqMoveFade, so the spin runs in parallel with the move
		// rather than after it.
		Sequence seqRotateFade = DOTween.Sequence();

		Tween twRotate1 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -180), duration / 2, RotateMode.Fast);
		twRotate1.SetEase(Ease.Linear);
		twRotate1.SetAutoKill();
		Tween twRotate2 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -360), duration / 2, RotateMode.Fast);
		twRotate2.SetEase(Ease.Linear);
		twRotate2.SetAutoKill();

		seqRotateFade.Append(twRotate1);
		seqRotateFade.Append(twRotate2);
		seqRotateFade.SetAutoKill();
	
		if(isDestroyLater){

			whoDoIt.StartCoroutine(DestroyObjDelay(1.0f, flyObj));
		}
	}
		
	/// <summary>
	/// Creates a new object from srcName instead of cloning, and moves it in world space to the
	/// target's world position, so the parent may differ from the target's. A child "Text", if
	/// present, receives the text. Destruction comes at duration + 0.2, which is 1.0 s with the
	/// default.
	/// </summary>
	public static void CreateFlyToTargetObj(string srcName, GameObject targetObj, MonoBehaviour whoDoIt, string text, Transform parent, float duration = 0.8f, bool isDestroyLater = true){
		
		GameObject flyObj = ResourceManager.CreateUiObj(srcName);

		flyObj.transform.SetParent(parent, false);
		if(flyObj.transform.Find("Text")){

			flyObj.transform.Find("Text").GetComponent<Text>().text = text;
		}
		Image imgFO = flyObj.GetComponent<Image>();
		
		Tween twPosFO = imgFO.rectTransform.DOMove(targetObj.transform.position, duration);
		twPosFO.SetEase(Ease.Linear);
		twPosFO.SetAutoKill();

		//scale
		Image imgInAward = targetObj.GetComponent<Image>();
		
		float width = imgInAward.rectTransform.rect.width / imgFO.rectTransform.rect.width;
		float height = imgInAward.rectTransform.rect.height / imgFO.rectTransform.rect.height;
		Vector3 targetScale = new Vector3(width, height, duration);
		
		Tween twSacleFO = imgFO.rectTransform.DOScale(targetScale, duration);


		twSacleFO.SetEase(Ease.Linear);
		twSacleFO.SetAutoKill();


		
		Sequence seqMoveFade = DOTween.Sequence();
		seqMoveFade.Append(twPosFO);
		seqMoveFade.Join(twSacleFO);
		seqMoveFade.SetAutoKill();
		
		Sequence seqRotateFade = DOTween.Sequence();
		
		Tween twRotate1 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -180), duration /2, RotateMode.Fast);
		twRotate1.SetEase(Ease.Linear);
		twRotate1.SetAutoKill();
		Tween twRotate2 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -360), duration /2, RotateMode.Fast);
		twRotate2.SetEase(Ease.Linear);
		twRotate2.SetAutoKill();
		
		seqRotateFade.Append(twRotate1);
		seqRotateFade.Append(twRotate2);
		seqRotateFade.SetAutoKill();
		
		if(isDestroyLater){
			
			whoDoIt.StartCoroutine(DestroyObjDelay(duration + 0.2f, flyObj));
		}
	}

	/// <summary>
	/// Same as CreateFlyToTargetObj but with no scaling or spin. It only moves in world space.
	/// </summary>
	public static void CreateFlyToTargetObjNoScale(string srcName, GameObject targetObj, MonoBehaviour whoDoIt, string text, Transform parent, float duration = 0.8f, bool isDestroyLater = true){
		
		GameObject flyObj = ResourceManager.CreateUiObj(srcName);
		
		flyObj.transform.SetParent(parent, false);
		if(flyObj.transform.Find("Text")){
			
			flyObj.transform.Find("Text").GetComponent<Text>().text = text;
		}
		Image imgFO = flyObj.GetComponent<Image>();
		
		Tween twPosFO = imgFO.rectTransform.DOMove(targetObj.transform.position, duration);
		twPosFO.SetEase(Ease.Linear);
		twPosFO.SetAutoKill();
		
		if(isDestroyLater){
			
			whoDoIt.StartCoroutine(DestroyObjDelay(duration + 0.2f, flyObj));
		}
	}

	/// <summary>
	/// Like CloneFlyToTargetObj, but it shrinks to a fixed 0.3 instead of matching the target's
	/// size, and the clone is destroyed right at the end of the duration.
	/// </summary>
	public static void CloneEquipFlyToEquip(GameObject srcObj, GameObject targetObj, MonoBehaviour whoDoIt, float duration = 0.8f, bool isDestroyLater = true){

		GameObject flyObj = GameObject.Instantiate(srcObj, targetObj.transform.parent);
		flyObj.transform.position = srcObj.transform.position;
		Image imgFO = flyObj.GetComponent<Image>();
		
		Tween twPosFO = imgFO.rectTransform.DOLocalMove(targetObj.transform.localPosition, duration);
		twPosFO.SetEase(Ease.Linear);
		twPosFO.SetAutoKill();
		
		//scale
		Image imgInAward = targetObj.GetComponent<Image>();
		
		Vector3 targetScale = new Vector3(0.3f, 0.3f, 0.3f);
		
		Tween twSacleFO = imgFO.rectTransform.DOScale(targetScale, duration);
		twSacleFO.SetEase(Ease.Linear);
		twSacleFO.SetAutoKill();
		
		Sequence seqMoveFade = DOTween.Sequence();
		seqMoveFade.Append(twPosFO);
		seqMoveFade.Join(twSacleFO);
		seqMoveFade.SetAutoKill();
		
		Sequence seqRotateFade = DOTween.Sequence();
		
		Tween twRotate1 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -180), duration /2, RotateMode.Fast);
		twRotate1.SetEase(Ease.Linear);
		twRotate1.SetAutoKill();
		Tween twRotate2 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -360), duration /2, RotateMode.Fast);
		twRotate2.SetEase(Ease.Linear);
		twRotate2.SetAutoKill();
		
		seqRotateFade.Append(twRotate1);
		seqRotateFade.Append(twRotate2);
		seqRotateFade.SetAutoKill();

		if(isDestroyLater){

			whoDoIt.StartCoroutine(DestroyObjDelay(duration, flyObj));
		}
	}

	/// <summary>
	/// Animates the source object itself, not a copy, with fixed 0.8 s move and scale and two 0.4 s
	/// half-turns. It then destroys the source after 1 s, so the caller must not keep using srcObj.
	/// </summary>
	public static  void FlyToTargetObj(GameObject srcObj, GameObject targetObj, MonoBehaviour whoDoIt){

		Image imgFO = srcObj.GetComponent<Image>();

		Tween twPosFO = imgFO.rectTransform.DOLocalMove(targetObj.transform.localPosition, 0.8f);
		twPosFO.SetEase(Ease.Linear);
		twPosFO.SetAutoKill();

		//scale
		Image imgInAward = targetObj.GetComponent<Image>();

		float width = imgInAward.rectTransform.rect.width / imgFO.rectTransform.rect.width;
		float height = imgInAward.rectTransform.rect.height / imgFO.rectTransform.rect.height;
		Vector3 targetScale = new Vector3(width, height, 0.8f);

		Tween twSacleFO = imgFO.rectTransform.DOScale(targetScale, 0.8f);
		twSacleFO.SetEase(Ease.Linear);
		twSacleFO.SetAutoKill();
		
		Sequence seqMoveFade = DOTween.Sequence();
		seqMoveFade.Append(twPosFO);
		seqMoveFade.Join(twSacleFO);
		seqMoveFade.SetAutoKill();

		Sequence seqRotateFade = DOTween.Sequence();

		Tween twRotate1 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -180), 0.4f, RotateMode.Fast);
		twRotate1.SetEase(Ease.Linear);
		twRotate1.SetAutoKill();
		Tween twRotate2 = imgFO.rectTransform.DORotate(new Vector3(0, 0, -360), 0.4f, RotateMode.Fast);
		twRotate2.SetEase(Ease.Linear);
		twRotate2.SetAutoKill();

		seqRotateFade.Append(twRotate1);
		seqRotateFade.Append(twRotate2);
		seqRotateFade.SetAutoKill();

		whoDoIt.StartCoroutine(DestroyObjDelay(1.0f, srcObj));
	}

	/// <summary>
	/// Plays the reward sound and asks the top bar to refresh the currency after a delay, which a
	/// caller can match to a fly animation's duration.
	/// </summary>
	public static IEnumerator RefreshCurrcencyDelay(TopUiManager topUiManager, float delay, AwardType type){

		yield return new WaitForSeconds(delay);
		MusicManager.PlaySoundWithEvent(SoundEvent.reward);
		topUiManager.RereshCurrencyDelay(type);
	}

	/// <summary>
	/// The sound and the off-screen placement happen before the wait. The item therefore sits one
	/// width to the right (x = width, e.g. 300 for a 300-wide item) during the delay, then slides
	/// to x = 0 in 0.15 s.
	/// </summary>
	public static IEnumerator FlyInItemFromRightDelay(float delay, GameObject item){

		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
		Image imgItem = item.GetComponent<Image>();
		Vector3 pos = item.transform.localPosition;
		pos.x = imgItem.rectTransform.rect.width;
		item.transform.localPosition = pos;
		yield return new WaitForSeconds(delay);
		Tween twFlyIn = imgItem.rectTransform.DOLocalMoveX(0, 0.15f, false);
		twFlyIn.SetAutoKill();
		twFlyIn.SetEase(Ease.Linear);
	}

	/// <summary>
	/// Unlike the right-hand version, the sound and the placement at x = -width happen after the
	/// delay, followed by a 0.2 s slide to x = 0.
	/// </summary>
	public static IEnumerator FlyInItemFromLeftDelay(float delay, GameObject item){

		yield return new WaitForSeconds(delay);
		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
		Image imgItem = item.GetComponent<Image>();
		Vector3 pos = item.transform.localPosition;
		pos.x = -imgItem.rectTransform.rect.width;
		item.transform.localPosition = pos;
		Tween twFlyIn = imgItem.rectTransform.DOLocalMoveX(0, 0.2f, false);
		twFlyIn.SetAutoKill();
		twFlyIn.SetEase(Ease.Linear);
	}
	/// <summary>
	/// Slides the item one width to the right of where it is now, over 0.2 s. It stays active;
	/// hiding it is left to the caller.
	/// </summary>
	public static IEnumerator FlyOutItemToRightDelay(float delay, GameObject item){

		yield return new WaitForSeconds(delay);
		MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
		Image imgItem = item.GetComponent<Image>();
		Vector3 pos = item.transform.localPosition;
		pos.x += imgItem.rectTransform.rect.width;
		Tween twFlyOut = imgItem.rectTransform.DOLocalMoveX(pos.x, 0.2f, false);
		twFlyOut.SetAutoKill();
		twFlyOut.SetEase(Ease.Linear);
	}

	/// <summary>
	/// Starts 25 units above the current position at scale 1.5, then drops back to the original Y
	/// and scale 1 together over the duration.
	/// </summary>
	public static void ShowAndScaleDown(GameObject obj, float duration){

		Image img = obj.GetComponent<Image>();
		Vector3 targetPos = img.transform.localPosition;
		Vector3 initPos = img.transform.localPosition;
		targetPos.y += 25f;
		img.transform.localPosition = targetPos;
		img.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

		obj.SetActive(true);
		Tween twScaleDown = obj.GetComponent<Image>().rectTransform.DOScale(1f, duration);
		twScaleDown.SetAutoKill();
		twScaleDown.SetEase(Ease.OutQuad);

		Tween twFlyDown = obj.GetComponent<Image>().rectTransform.DOLocalMoveY(initPos.y, duration, false);
		twFlyDown.SetEase(Ease.InQuad);
		// Only the last SetEase applies, so the drop eases with OutQuad.
		twFlyDown.SetEase(Ease.OutQuad);

		Sequence seqFly = DOTween.Sequence();
		seqFly.Append(twFlyDown);
		seqFly.Join(twScaleDown);
	}

	private void ShowComplelteOneOnTotal(){
		
	}
		
	/// <summary>
	/// Polls the trial equipment of one type. After the delay, if CDManager says a refresh is
	/// needed, an expired trial triggers the expire callback and polling ends; otherwise the
	/// refresh callback runs and the check is scheduled again 0.5 s later on the same
	/// MonoBehaviour. Polling also stops once no refresh is needed, or when the MonoBehaviour's
	/// object is deactivated or destroyed, which stops its coroutines.
	/// </summary>
	public static IEnumerator CheckTryTimeExpired(float delay, EquipType type, MonoBehaviour whodoit){

		yield return new WaitForSeconds(delay);
		if(CDManager.IsNeedRefreshEquipTryTime(type)){

			if(CDManager.IsEquipTryExpire(type)){

				TryEquipExpiredCallback(whodoit, type);

			}else{

				TryEquipRefreshCallback(whodoit, type);
				whodoit.StartCoroutine(CheckTryTimeExpired(0.5f, type, whodoit));
			}
		}
	}
		
	/// <summary>
	/// Picks the handler by the GameObject's name. The "(Clone)" names match objects that Unity
	/// instantiated from a prefab. The as cast yields null if the named object's behaviour is not
	/// of the expected type. Names not listed are ignored.
	/// </summary>
	private static void TryEquipExpiredCallback(MonoBehaviour whodoit, EquipType type){

		switch(whodoit.name){
		case "palPushEquip":

			(whodoit as PushEquip).TryEquipExpiredCallback();
			break;

		case "EQSUiControl":

			(whodoit as EquipShopUiManager).TryEquipExpiredCallback(type);
			break;

		case "TrainUiController(Clone)":
		case "MissionUiController(Clone)":
		case "ClassicUiController(Clone)":
		case "RushUiController(Clone)":
		case "PrizeUiController(Clone)":

			(whodoit as GameUiBaseManager).TryEquipExpiredCallback(type);
			break;
		}

	}

	/// <summary>
	/// Same name dispatch as TryEquipExpiredCallback. The EquipShopUiManager refresh takes no
	/// equipment type.
	/// </summary>
	private static void TryEquipRefreshCallback(MonoBehaviour whodoit, EquipType type){
		
		switch(whodoit.name){
		case "palPushEquip":
			
			(whodoit as PushEquip).TryEquipRefreshCallback();
			break;
			
		case "EQSUiControl":
			
			(whodoit as EquipShopUiManager).TryEquipRefreshCallback();
			break;
			
		case "TrainUiController(Clone)":
		case "MissionUiController(Clone)":
		case "ClassicUiController(Clone)":
		case "RushUiController(Clone)":
		case "PrizeUiController(Clone)":
			
			(whodoit as GameUiBaseManager).TryEquipRefreshCallback(type);
			break;
		}
	}
		
	/// <summary>
	/// Types other than diamond and strength fall back to the gold sprite path.
	/// </summary>
	public static string GetAwardPath(AwardType type){

		string path;
		if(type == AwardType.gold){

			path = GetUiSpritePath("public/ne_jb_2");

		}else if(type == AwardType.diamond){

			path = GetUiSpritePath("public/ne_qb_1");

		}else if(type == AwardType.strength){

			path = GetUiSpritePath("public/ne_nl_1");

		}else{

			path = GetUiSpritePath("public/ne_jb_2");
		}

		return path;
	}

	/// <summary>
	/// The same 0.01 to 1 pop-in as PushBorderScale, for any image and without recording it on the
	/// border stack.
	/// </summary>
	public static void ScaleInImage(Image image){

		image.gameObject.SetActive(true);
		image.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		Tween tween = image.rectTransform.DOScale(1, 0.3f);
		tween.SetUpdate(true);
		tween.SetEase(Ease.OutBack);
	}

	/// <summary>
	/// The same shrink-to-zero as PopBorderScale, but without touching the border stack.
	/// </summary>
	public static void ScaleOutImage(Image image){

		float duration = 0.3f;
		Tween tween = image.rectTransform.DOScale(0, duration);
		tween.SetUpdate(true);
		tween.SetEase(Ease.InBack);
	}

	/// <summary>
	/// Any currency other than gold gets the same sprite path that SetAwardTypeSprite uses for
	/// diamond.
	/// </summary>
	public static void SetCurrencyImage(Image image, CurrencyType type){

		string path = GetUiSpritePath("public/");
		if(type == CurrencyType.gold){
			
			path += "ne_jb_2";
		}else{
			path += "ne_qb_1";
		}
		image.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Spawns "imgFlagProm" under obj's parent, 50 units above obj in local space. It rises another
	/// 50, to 100 above obj, fades from 1 s, and is destroyed at 3 s.
	/// </summary>
	public static void PromptViewAdvFailed(GameObject obj){

		Vector3 initPos = obj.transform.localPosition + new Vector3(0, 50, 0);
		Image imgProm= UIBaseManager.ImageArrMoveUp("imgFlagProm", obj.transform.parent, 50, true, initPos);
		GameObject.Destroy(imgProm.gameObject, 3f);
	}

	/// <summary>
	/// The download runs as a coroutine on whoDoit, so it stops if that object is destroyed before
	/// the response arrives.
	/// </summary>
	public static void DownloadPicture(string url, Image image, TextrueIndex textrueIndex, MonoBehaviour whoDoit){

		whoDoit.StartCoroutine(UpdateImageWithTexture(url, image, textrueIndex));
	}
	
	/// <summary>
	/// Waits for the WWW request. On success it caches the texture on GameSDKManager for the given
	/// head slot and builds a sprite covering the whole texture with a centre pivot. An error is
	/// only logged. Dispose runs on every path, and an index other than the two head slots only
	/// disposes.
	/// </summary>
	static IEnumerator UpdateImageWithTexture(string picURL, Image image, TextrueIndex textrueIndex) {
		
		WWW wwwTexture = new WWW(picURL);  
		yield return wwwTexture;  
		if (wwwTexture.error != null) {  
			Debug.Log("error :" + wwwTexture.error);  
		} else {  
			if(textrueIndex == TextrueIndex.selfHead){
				
				GameSDKManager.s_instance.headTexture = wwwTexture.texture;  
				image.sprite = Sprite.Create(GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f,0.5f));
				
			}else if(textrueIndex == TextrueIndex.oppentHead){
				
				GameSDKManager.s_instance.OpponentTexture = wwwTexture.texture;  
				image.sprite = Sprite.Create(GameSDKManager.s_instance.OpponentTexture, new Rect(0, 0, GameSDKManager.s_instance.OpponentTexture.width, GameSDKManager.s_instance.OpponentTexture.height), new Vector2(0.5f, 0.5f));
			}  
		}  
		wwwTexture.Dispose();
	}  


	/// <summary>
	/// Uses the cached texture for the slot if present. Otherwise it downloads from url, which also
	/// fills the cache, so later calls skip the download.
	/// </summary>
	public static void RefreshHeadImage(Image image, TextrueIndex textrueIndex, string url, MonoBehaviour whoDoit){

		if(textrueIndex == TextrueIndex.selfHead){

			if(GameSDKManager.s_instance.headTexture != null){
				image.sprite = Sprite.Create(GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f,0.5f));
				
			}else{
				DownloadPicture(url, image, textrueIndex, whoDoit);
			}
		}else if(textrueIndex == TextrueIndex.oppentHead){

			if(GameSDKManager.s_instance.OpponentTexture != null){

				image.sprite = Sprite.Create(GameSDKManager.s_instance.OpponentTexture, new Rect(0, 0, GameSDKManager.s_instance.OpponentTexture.width, GameSDKManager.s_instance.OpponentTexture.height), new Vector2(0.5f, 0.5f));

			}else{
				DownloadPicture(url, image, textrueIndex, whoDoit);
			}
		}
	}

	/// <summary>
	/// Cache-only form: if the slot has no texture yet, the image keeps its current sprite.
	/// </summary>
	public static void RefreshHeadImage(Image image, TextrueIndex textrueIndex){
		
		if(textrueIndex == TextrueIndex.selfHead){
			
			if(GameSDKManager.s_instance.headTexture != null){
				image.sprite = Sprite.Create(GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f,0.5f));
				
			}
		}else if(textrueIndex == TextrueIndex.oppentHead){
			
			if(GameSDKManager.s_instance.OpponentTexture != null){
				
				image.sprite = Sprite.Create(GameSDKManager.s_instance.OpponentTexture, new Rect(0, 0, GameSDKManager.s_instance.OpponentTexture.width, GameSDKManager.s_instance.OpponentTexture.height), new Vector2(0.5f, 0.5f));
				
			}
		}
	}

	/// <summary>
	/// Fills the head texture cache without touching any Image. A later RefreshHeadImage(image,
	/// index) can then show it.
	/// </summary>
	public static void DownloadTexture(string url, TextrueIndex textureIndex, MonoBehaviour whoDoit){

		whoDoit.StartCoroutine(GetTexture(url, textureIndex));
	}

	/// <summary>
	/// Same request handling as UpdateImageWithTexture, but it only stores the texture.
	/// </summary>
	static IEnumerator GetTexture(string picURL, TextrueIndex textureIndex) {

		WWW wwwTexture = new WWW(picURL);  
		yield return wwwTexture;  
		if (wwwTexture.error != null) {  
			
			Debug.Log("error :" + wwwTexture.error);  
		}else {   
			if(textureIndex == TextrueIndex.oppentHead){
				
				GameSDKManager.s_instance.OpponentTexture = wwwTexture.texture;  
			}else if(textureIndex == TextrueIndex.selfHead){
				
				GameSDKManager.s_instance.headTexture = wwwTexture.texture;  
			}
			
		}  
		wwwTexture.Dispose();
	}  
		
	/// <summary>
	/// Builds a Resources path under the current game's folder. Example: with gameName G and
	/// "public/x" it returns "ArcherySprite/G/public/x".
	/// </summary>
	public static string GetUiSpritePath(string uiName){
		
		return "ArcherySprite/" + GameConfig.gameName + "/" + uiName;
	}

	/// <summary>
	/// Shows the award badge at the chest's local origin, rising 75 units. Destroying it at 1.5 s
	/// matches the badge's 1 s rise plus 0.5 s fade.
	/// </summary>
	public static IEnumerator ShowAwardCountDelay(float delay, GameObject chest, AwardType Type, int award){

		yield return new WaitForSeconds(delay);
		Vector3 initPos = new Vector3(0, 0, 0);
		Image imgAward = AwardPromMoveUp(chest.transform, 75, Type, award, initPos);
		GameObject.Destroy(imgAward.gameObject, 1.5f);
	}

	/// <summary>
	/// Same as the overload above, but the badge starts at offset, in the chest's local space.
	/// </summary>
	public static IEnumerator ShowAwardCountDelay(float delay, GameObject chest, AwardType Type, int award, Vector3 offset){

		yield return new WaitForSeconds(delay);
		Image imgAward = AwardPromMoveUp(chest.transform, 75, Type, award, offset);
		GameObject.Destroy(imgAward.gameObject, 1.5f);
	}

	/// <summary>
	/// Maps each prop effect to its icon. Types not listed leave the sprite unchanged.
	/// </summary>
	public static void SetPropEffectSprite(PropType type, ref Image img){
		
		switch(type){
			
		case PropType.strength:
			
			img.sprite = Resources.Load(GetUiSpritePath("public/jineng_2"), typeof(Sprite)) as Sprite;
			break;
			
		case PropType.windResistance:
			
			img.sprite = Resources.Load(GetUiSpritePath("public/jineng_3"), typeof(Sprite)) as Sprite;
			break;
			
		case PropType.bounds:
			
			img.sprite = Resources.Load(GetUiSpritePath("public/jineng_5"), typeof(Sprite)) as Sprite;
			break;
			
		case PropType.drawProficiency:
			
			img.sprite = Resources.Load(GetUiSpritePath("public/jineng_1"), typeof(Sprite)) as Sprite;
			break;
			
		case PropType.skill:
			
			img.sprite = Resources.Load(GetUiSpritePath("public/jineng_6"), typeof(Sprite)) as Sprite;
			break;
			
		case PropType.enthusiasm:
			
			img.sprite = Resources.Load(GetUiSpritePath("public/jineng_4"), typeof(Sprite)) as Sprite;
			break;

		case PropType.zoomin:

			img.sprite = Resources.Load(GetUiSpritePath("public/daoju_1"), typeof(Sprite)) as Sprite;
			break;
		}
	}

	/// <summary>
	/// Once the failure count reaches GameConfig.failtimeToPush and an equipment offer can be
	/// generated, it opens a scaleUp popup beside whoDoThis and passes it the equipment and the
	/// callback. It returns true only when the popup was opened, so the caller knows its own flow
	/// was pre-empted. The failure count is not reset here.
	/// </summary>
	public static bool CheckFailedPushEquip(Transform whoDoThis, UnityEngine.Object callback = null){
		
		if(GameDataManager.gameFailedTime >= GameConfig.failtimeToPush){

			
			EquipData equip = EquipDataManager.GeneralPushEquip();
			if(equip != null){
				
				GameObject failedPushEquip= UIBaseManager.PushNewBorder("palFailedPusEquip", whoDoThis.parent, BorderShowMode.scaleUp);
				FailedEquipPush failEquip = failedPushEquip.GetComponent<FailedEquipPush>();
				failEquip.SetContent(equip, callback);
				return true;
			}
			
		}
		return false;
	}

	/// <summary>
	/// The country sprite path comes from CountryManager and is nested under "country/" in the
	/// game's sprite folder.
	/// </summary>
	public static void RefreshCountrySprite(int countryIndex, ref Image img){
		
		string path = "country/" + CountryManager.GetCountryPath(countryIndex);
		path = GetUiSpritePath(path);
		img.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// equip uses id as an equipment id and loads that item's itemPath from "EquipShop". prop casts
	/// id to GamePropType. Gold and diamond use different sprite variants from SetAwardTypeSprite,
	/// and unknown types fall back to the gold variant.
	/// </summary>
	public static void RefreshPrizeImage(ref Image img, AwardType type, int id = 1){
		
		string path = string.Empty;
		
		if(type == AwardType.gold){
			path = GetUiSpritePath("public/ne_jb_4");
		}else if(type == AwardType.diamond){
			path = GetUiSpritePath("public/ne_qb_2");
		}else if(type == AwardType.strength){
			path = GetUiSpritePath("public/ne_nl_1");
		}else if(type == AwardType.equip){
			
			EquipData data = EquipDataManager.GetEquipData(id);
			path = GetUiSpritePath("EquipShop/" + data.itemPath);
			
		}else if(type == AwardType.prop){
			
			path = GetPropPath((GamePropType)id);
		}else{
			
			path = GetUiSpritePath("public/ne_jb_4");
		}
		img.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
	}

	public static void RefreshGamePropImage(GamePropType type, ref Image img){

		string path = GetPropPath(type);
		img.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Any prop type not listed falls back to the bullseye sprite.
	/// </summary>
	private static string GetPropPath(GamePropType type){

		if(type == GamePropType.bullseye){

			return GetUiSpritePath("public/daoju_3");

		}else if(type == GamePropType.nowind){

			return GetUiSpritePath("public/daoju_2");
		}else if(type == GamePropType.roomin){
			
			return GetUiSpritePath("public/daoju_1");

		}else if(type == GamePropType.timestop){

			return GetUiSpritePath("public/daoju_4");
		}
		return GetUiSpritePath("public/daoju_3");
	}

	/// <summary>
	/// Returns a fixed description for three prop types. timestop and any other type return an
	/// empty string.
	/// </summary>
	public static string GetGamePropDesc(GamePropType type){

		if(type == GamePropType.bullseye){
			
			return "这次射击将100％击中";
			
		}else if(type == GamePropType.nowind){
			
			return "去除风效果.";
		}else if(type == GamePropType.roomin){
			
			return "使目标更接近.";
			
		}
		return string.Empty;
	}


	/// <summary>
	/// Compares strength as a rounded percentage, 100 × (1 + raw). Example: a bow with raw 0.25
	/// gives 125; a threshold item with raw 0.2 gives 120 - 1 = 119, so 125 passes. Bows with the
	/// removePowerLimit characteristic pass regardless. On failure a popup is shown and false is
	/// returned.
	/// </summary>
	public static bool CheckMeetEquipLimit(int threshold, MonoBehaviour whoDothis){

		EquipData bow = EquipDataManager.GetCurEquipData(EquipType.bow);
		float bowStrengthRaw = EquipDataManager.GetEquipPropData(bow, PropType.strength, 0);
		int bowStrength = Mathf.RoundToInt((1f + bowStrengthRaw) * 100);

		EquipData basrThre = EquipDataManager.GetEquipData(threshold);
		float strengthRaw = EquipDataManager.GetEquipPropData(basrThre, PropType.strength, 0);
		int thresholdStrength = Mathf.RoundToInt((1f + strengthRaw) * 100) - 1;	// - 1 for avoid mulitple shoot lower than threshold.
		if(bowStrength >= thresholdStrength || bow.chrct == EquipCharacteristic.removePowerLimit){
			
			return true;
		}
		
		ShowPropLimited(bowStrength, thresholdStrength, threshold, whoDothis);
		return false;
	}

	/// <summary>
	/// Opens the limit popup beside the calling UI and gives it the current and required values and
	/// the threshold item id.
	/// </summary>
	private static void ShowPropLimited(int curPropValue, int requiredPropValue, int threshold, MonoBehaviour whoDothis){
		
		GameObject prop= UIBaseManager.PushNewBorder("palPropLimited", whoDothis.transform.parent, BorderShowMode.scaleUp);
		PromptPropLimited prom = prop.transform.GetComponent<PromptPropLimited>();
		prom.SetSelectUi(whoDothis, threshold);
		prom.SetPromptContent(curPropValue, requiredPropValue);
	}

	/// <summary>
	/// Converts the reference image's rect from canvas reference units to screen pixels. Example: a
	/// 360-wide rect at reference width 720 on a 1080 screen becomes 540 pixels. The image's centre
	/// is projected with the canvas camera, and half the size is subtracted to get the bottom-left
	/// corner. Example: centre (540, 960) with size 540x300 gives x 270 and y 810.
	/// </summary>
	public static void ShowNativeAdv(Image refImage, Canvas curCvs){
		
		// Screen.width is an int but referenceResolution.x is a float, so the ratio is computed in
		// floating point before the cast truncates the product.
		int width = (int)((refImage.GetComponent<RectTransform>().rect.width) * (Screen.width / curCvs.GetComponent<CanvasScaler>().referenceResolution.x));
		int height = (int)((refImage.GetComponent<RectTransform>().rect.height) * (Screen.height / curCvs.GetComponent<CanvasScaler>().referenceResolution.y));
		Vector3 pos = refImage.transform.position;
		Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(curCvs.worldCamera, pos);
		int x = (int)(screenPos.x - (width / 2));
		int y = (int)(screenPos.y - (height / 2));
		GameSDKManager.s_instance.ShowNativeAds(x, y, width, height);
	}

	/// <summary>
	/// Uses the same size conversion as ShowNativeAdv, but centres the area on the screen instead
	/// of on the reference image.
	/// </summary>
	public static void ShowNativeAdv1(Image refImage, Canvas curCvs){
		
		int width = (int)((refImage.GetComponent<RectTransform>().rect.width) * (Screen.width / curCvs.GetComponent<CanvasScaler>().referenceResolution.x));
		int height = (int)((refImage.GetComponent<RectTransform>().rect.height) * (Screen.height / curCvs.GetComponent<CanvasScaler>().referenceResolution.y));
		int x = (int)(Screen.width / 2 - (width / 2));
		int y = (int)(Screen.height / 2 - (height / 2));
		Debug.Log("" + Screen.width + "  " + Screen.height);
		GameSDKManager.s_instance.ShowNativeAds(x, y, width, height);
	}

	/// <summary>
	/// Shows the banner only when GameDataManager.IsShowNative() returns true.
	/// </summary>
	public static void ShowBanner(){
		
		if(GameDataManager.IsShowNative()){
			GameSDKManager.s_instance.ShowBannerToTop(false);
		}
	}
}
