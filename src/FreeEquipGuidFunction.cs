/*
 * Each method sets GameDataManager.gameMode before pushing that mode's selection canvas, so
 * FreeEquipGuid can send the player to training, challenge, classic or rush.
 */
using UnityEngine;

public class FreeEquipGuidFunction : MonoBehaviour {

	public FreeEquipGuidFunction () {
	}
	
	public void GotoPlayTraining () {
		GameDataManager.gameMode = GameMode.train;
		UIBaseManager.PushAndGotoCvs ("cvsTrainSelect", true, false);
	}
	
	public void GotoPlayChallenge () {
		GameDataManager.gameMode = GameMode.mission;
		UIBaseManager.PushAndGotoCvs ("cvsMissionSelect", true, false);
	}
	
	public void GotoPlayClassic () {
		GameDataManager.gameMode = GameMode.classicsolo;
		UIBaseManager.PushAndGotoCvs ("cvsClassicSelect", true, false);
	}
	
	public void GotoPlayRush () {
		GameDataManager.gameMode = GameMode.rush;
		UIBaseManager.PushAndGotoCvs ("cvsRushSelect", true, false);
	}
}
