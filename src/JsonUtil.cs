/*
 * Turns JSON text assets stored under Unity Resources into game configuration objects, parsing
 * them with SimpleJSON. Each public static method follows the same path: load a TextAsset by
 * resource path, parse its text, take the array under one top-level key, and build one object per
 * element. Nested arrays in an element become child lists on that object. The class holds no
 * fields, so every call reloads and reparses its file and returns new objects. Optional keys are
 * tested with != null before reading, and several fall back to fixed defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Static parsers, one per configuration set. Three of them take the resource path and array key
/// from the caller, ParseSpecicalTargetDatas picks both from a TargetType, and the rest fix them in
/// code.
/// </summary>
public class JsonUtil{
	
	//解析任务关卡数据
	public static List<GameLevData> parseMissionDatas(string path,string dataKey){
		// Resources.Load takes a path relative to a Resources folder, with no file extension. If
		// no TextAsset is found there, the as-cast yields null and reading .text on the next line
		// throws.
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		// JSON.Parse returns the root node. Entry fields are read from the array below, but
		// umengID is read from this root, so every level in the file shares one prefix.
		JSONNode node = JSON.Parse (textAsset.text);
		List<GameLevData> results = new List<GameLevData>();
		JSONNode gameLevDatas = node[dataKey];
		// The array's Count drives the loop, and each entry is read by index, so results keep file
		// order.
		for(int i=0;i<gameLevDatas.Count;i++){
			GameLevData gameLevData = new GameLevData();
			gameLevData.id = gameLevDatas[i]["id"].AsInt;
			gameLevData.reward = gameLevDatas[i]["reward"].AsInt;
			// awardType is assigned only when the key is present; otherwise the field keeps
			// whatever a new GameLevData holds.
			if(gameLevDatas[i]["awardType"] != null){
				gameLevData.awardType = gameLevDatas[i]["awardType"].AsInt;
			}
			gameLevData.arrowCount = gameLevDatas[i]["arrowCount"].AsInt;
			gameLevData.degreeOfDifficulty = gameLevDatas[i]["degreeOfDifficulty"].AsFloat;
			gameLevData.minWind = gameLevDatas[i]["minWind"].AsFloat;
			gameLevData.maxWind = gameLevDatas[i]["maxWind"].AsFloat;
			gameLevData.distBridle = gameLevDatas[i]["distBridle"].AsFloat;
			// The integer is cast straight to TargetType with no range check, so the JSON numbers
			// must match the enum's numbering.
			gameLevData.bridleMoveType = (TargetType)gameLevDatas[i]["bridleMoveType"].AsInt;
			gameLevData.obstacle = gameLevDatas[i]["obstacle"].AsInt;
			gameLevData.isOverAdvance = gameLevDatas[i]["isOverAdvance"].AsBool;
			gameLevData.specId = gameLevDatas[i]["specId"].AsInt;
			// For stationary and olympics move types, any bridleMoveRange or bridleMoveCycle in
			// the entry is ignored and both are forced to 0. For every other move type, both
			// values come from the JSON.
			if(gameLevData.bridleMoveType == TargetType.stationary || gameLevData.bridleMoveType == TargetType.olympics){
				gameLevData.bridleMoveRange = 0;
				gameLevData.bridleMoveCycle = 0;
			}else{
				gameLevData.bridleMoveRange = gameLevDatas[i]["bridleMoveRange"].AsFloat;
				gameLevData.bridleMoveCycle = gameLevDatas[i]["bridleMoveCycle"].AsFloat;				
			}
			//子目标数
			if(gameLevDatas[i]["bridleCout"] != null){
				// The key read is bridleCout, while the field is bridleCount. When the key is
				// present, the spacing and life fields below are also filled, defaulting to 10 and
				// 1 if their own keys are missing.
				gameLevData.bridleCount = gameLevDatas[i]["bridleCout"].AsInt;
				//多个靶子的间距
				if(gameLevDatas[i]["bridleDistAdd"] != null){
					gameLevData.bridleDistAdd = gameLevDatas[i]["bridleDistAdd"].AsFloat;				
				}else{
					gameLevData.bridleDistAdd = 10;
				}				
				//多个靶子的靶生存时间
				if(gameLevDatas[i]["bridleDistLife"] != null){
					gameLevData.bridleDistLife = gameLevDatas[i]["bridleDistLife"].AsInt;				
				}else{
					gameLevData.bridleDistLife = 1;
				}
			}else{
				// Without bridleCout the level gets a count of 1, and bridleDistAdd and
				// bridleDistLife are not assigned at all.
				gameLevData.bridleCount = 1;
			}
			
			//射击场景
			if(gameLevDatas[i]["scene"] != null){
				gameLevData.scene = gameLevDatas[i]["scene"].AsInt;				
			}else{
				// A missing scene defaults to 1 here; parseChallengeDatas uses 2 instead.
				gameLevData.scene = 1;
			}
			//宝箱开启条件
			if(gameLevDatas[i]["chestid"] != null){
				gameLevData.chestid = gameLevDatas[i]["chestid"].AsInt;				
			}else{
				// A missing chestid becomes -1.
				gameLevData.chestid = -1;
			}
			// A new list is always created, so a level whose targetData array is empty ends up
			// with an empty list rather than null.
			gameLevData.gameTargetList = new List<GameTargetData>();
			JSONNode targetDatas = gameLevDatas[i]["targetData"];
			for(int j=0;j<targetDatas.Count;j++){
				GameTargetData targetData = new GameTargetData();
				targetData.type = (GameTargetType)targetDatas[j]["type"].AsInt;
				targetData.condData = targetDatas[j]["condData"].AsInt;
				targetData.passData = targetDatas[j]["passData"].AsInt;
				// Convert.ToBoolean on an int gives true for any non-zero value, so isNecessary is
				// stored in the data as 0 or 1, not as a JSON boolean.
				targetData.isNecessary = Convert.ToBoolean(targetDatas[j]["isNecessary"].AsInt);
				gameLevData.gameTargetList.Add(targetData);
			}
			//友盟ID
			gameLevData.umengID = (string)node["umengID"] + (gameLevData.id + 1);
			results.Add(gameLevData);
		}
		return results;
	}
	
	//解析 设备属性配置数据
	public static List<PropTypeData> parsePropTypeDatas(){
		// Each propTypeDatas entry yields a PropTypeData whose levelDatas array becomes
		// levelDataList, one PropLevData per level in file order.
		string path = "Conf/EquipPropertyConf";
		string dataKey = "propTypeDatas";		
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<PropTypeData> results = new List<PropTypeData>();
		JSONNode propTypeDatas = node[dataKey];
		for(int i=0;i<propTypeDatas.Count;i++){
			PropTypeData propTypeData = new PropTypeData();
			propTypeData.type = propTypeDatas[i]["type"].AsInt;
			// The (string) cast takes the node's text value.
			propTypeData.name = (string)(propTypeDatas[i]["name"]);
			propTypeData.desc = (string)(propTypeDatas[i]["desc"]);
			propTypeData.levelDataList = new List<PropLevData>();
			JSONNode levelDatas = propTypeDatas[i]["levelDatas"];
			for(int j=0;j<levelDatas.Count;j++){
				PropLevData propLevData = new PropLevData();
				propLevData.level = levelDatas[j]["level"].AsInt;
				propLevData.effectData = levelDatas[j]["effectData"].AsFloat;
				// effectData2 is optional, while effectData is read unconditionally.
				if(levelDatas[j]["effectData2"] != null){
					propLevData.effectData2 = levelDatas[j]["effectData2"].AsFloat;
				}
				propTypeData.levelDataList.Add(propLevData);
			}
			results.Add(propTypeData);
		}
		return results;		
	}
	
	//解析 装备配置数据
	public static EquipConfData parseEquipDatas(){
		// Returns one EquipConfData filled from two arrays of the same file. The equipment list
		// comes first, then the starter equipment ids.
		string path = "Conf/EquipConf";
		string dataKey = "EquipDatas";
		string newPlayerEquipsKey = "newPlayerEquips";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		EquipConfData equipConfData = new EquipConfData();
		equipConfData.equipDataList = new List<EquipData>();
		JSONNode equipDatas = node[dataKey];
		for(int i=0;i<equipDatas.Count;i++){
			EquipData equipData = new EquipData();
			equipData.id = equipDatas[i]["id"].AsInt;
			// The JSON key equipType fills the field type. Further down, spec fills isSpec and
			// speedType fills speedUpType, so key and field names differ here.
			equipData.type = (EquipType)equipDatas[i]["equipType"].AsInt;
			equipData.name = (string)equipDatas[i]["name"];
			equipData.price = equipDatas[i]["price"].AsInt;
			equipData.isThreshold = equipDatas[i]["isThreshold"].AsInt;
			equipData.unlock = equipDatas[i]["unlock"].AsInt;
			equipData.levpush = equipDatas[i]["levpush"].AsInt;
			equipData.isSpec = equipDatas[i]["spec"].AsInt;
			equipData.star = equipDatas[i]["star"].AsInt;
			
			// unlockCond, the three chrct fields, speedType and currency are each assigned only
			// when their key is present.
			if(equipDatas[i]["unlockCond"] != null){
				equipData.unlockCond = (EquipUnlockCond)equipDatas[i]["unlockCond"].AsInt;				
			}
			equipData.requied = equipDatas[i]["requied"].AsInt;
			
			//隐藏属性
			if(equipDatas[i]["chrct"] != null){
				equipData.chrct = (EquipCharacteristic)equipDatas[i]["chrct"].AsInt;				
			}
			if(equipDatas[i]["chrctCond"] != null){
				equipData.chrctCond = equipDatas[i]["chrctCond"].AsInt;
			}
			if(equipDatas[i]["chrctEffect"] != null){
				equipData.chrctEffect = equipDatas[i]["chrctEffect"].AsInt;
			}
			//速度加成
			if(equipDatas[i]["speedType"] != null){
				equipData.speedUpType = equipDatas[i]["speedType"].AsInt;
			}
			
			equipData.fileName = new List<string>();
			JSONNode fileNames = equipDatas[i]["fileName"];
			for(int j=0;j<fileNames.Count;j++){
				string fileName = (string)fileNames[j];
				// A literal "none" entry is stored as an empty string instead of being dropped, so
				// the other names keep their positions. For example, ["a","none","b"] gives
				// ["a","","b"].
				if(fileName == "none"){
					fileName = string.Empty;
				}
				equipData.fileName.Add(fileName);
			}
			equipData.itemPath = (string)equipDatas[i]["itemPath"];
			if(equipDatas[i]["currency"] != null){
				equipData.currency = (CurrencyType)equipDatas[i]["currency"].AsInt;
			}
			equipData.shopScale = equipDatas[i]["shopScale"].AsFloat;
			equipData.desc = (string)equipDatas[i]["desc"];
			
			//装备的友盟ID
			equipData.umengID = (string)equipDatas[i]["umengID"];
			//鸟箭的偏移量
			if(equipDatas[i]["arrowOffset"] != null){
				// Offset components are set one by one, and only when the arrowOffset object
				// exists. The same rule applies to armOffset below.
				equipData.arrowOffset.x = equipDatas[i]["arrowOffset"]["x"].AsFloat;
				equipData.arrowOffset.y = equipDatas[i]["arrowOffset"]["y"].AsFloat;
				equipData.arrowOffset.z = equipDatas[i]["arrowOffset"]["z"].AsFloat;
			}
			//手臂的偏移量
			if(equipDatas[i]["armOffset"] != null){
				equipData.armOffset.x = equipDatas[i]["armOffset"]["x"].AsFloat;
				equipData.armOffset.y = equipDatas[i]["armOffset"]["y"].AsFloat;
				equipData.armOffset.z = equipDatas[i]["armOffset"]["z"].AsFloat;
			}
			
			equipData.levelDataList = new List<EquipsPropLevData>();
			// Per-level property links come from the Propetys array: Effectlev becomes level and
			// type becomes propType.
			JSONNode levDatas = equipDatas[i]["Propetys"];
			for(int j=0;j<levDatas.Count;j++){
				EquipsPropLevData propLevData = new EquipsPropLevData();
				propLevData.level = levDatas[j]["Effectlev"].AsInt;
				propLevData.propType = levDatas[j]["type"].AsInt;
				equipData.levelDataList.Add(propLevData);
			}			
			equipConfData.equipDataList.Add(equipData);
		}		
		equipConfData.newPlayerEquipId = new List<int>();
		// newPlayerEquips is an array of objects, and only each object's id is kept. For example,
		// [{"id":3},{"id":7}] gives [3,7].
		JSONNode npEquips = node[newPlayerEquipsKey];
		for(int i=0;i<npEquips.Count;i++){
			int equipId = npEquips[i]["id"].AsInt;
			equipConfData.newPlayerEquipId.Add(equipId);
		}
		return equipConfData;
	}
	
	//解析 游戏教程数据
	public static List<GameCourseData> parseCourseDatas(){
		// Each tutorial entry becomes a GameCourseData whose stepDatas array is turned into
		// CourseStep objects in file order.
		string path = "Conf/GameCourse";
		string dataKey = "CourseDatas";		
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<GameCourseData> results = new List<GameCourseData>();
		JSONNode courseDatas = node[dataKey];
		for(int i=0;i<courseDatas.Count;i++){
			GameCourseData courseData = new GameCourseData();
			courseData.id = courseDatas[i]["id"].AsInt;
			courseData.steps = new List<CourseStep>();
			JSONNode stepDatas = courseDatas[i]["stepDatas"];
			for(int j=0;j<stepDatas.Count;j++){
				CourseStep step = new CourseStep();
				step.step = stepDatas[j]["step"].AsInt;
				step.desc = (string)stepDatas[j]["desc"];
				courseData.steps.Add(step);
			}
			results.Add(courseData);
		}
		return results;
	}
	
	//解析 充值配置数据
	public static List<RechargeData> ParseRechargeDatas(){
		// One RechargeData per entry. type, bonus and gift are optional, and gift is stored in
		// giftId. rmb, coins, desc, coinPath and productid are read unconditionally.
		string path = "Conf/RechargeConf";
		string dataKey = "RechargeDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<RechargeData> results = new List<RechargeData>();
		JSONNode rechargeDatas = node[dataKey];
		for(int i=0;i<rechargeDatas.Count;i++){
			RechargeData rechargeData = new RechargeData();
			rechargeData.id = rechargeDatas[i]["id"].AsInt;
			if(rechargeDatas[i]["type"] != null){
				rechargeData.type = (CurrencyType)rechargeDatas[i]["type"].AsInt;
			}
			rechargeData.rmb = rechargeDatas[i]["rmb"].AsFloat;
			rechargeData.coins = rechargeDatas[i]["coins"].AsInt;
			if(rechargeDatas[i]["coins"] != null){
				rechargeData.orgcount =rechargeDatas[i]["orgcount"].AsInt;				
			}
			rechargeData.desc = (string)rechargeDatas[i]["desc"];
			if(rechargeDatas[i]["bonus"] != null){
				rechargeData.bonus = rechargeDatas[i]["bonus"].AsInt;				
			}
			rechargeData.coinPath = (string)rechargeDatas[i]["coinPath"];
			rechargeData.productid = (string)rechargeDatas[i]["productid"];
			if(rechargeDatas[i]["gift"] != null){
				rechargeData.giftId = rechargeDatas[i]["gift"].AsInt;				
			}
			results.Add(rechargeData);
		}
		return results;
	}
	
	//解析体力数据
	public static List<StrengthData> ParseStrengthDatas(){
		// Same shape as ParseRechargeDatas but without type, productid or gift. orgcount and bonus
		// are optional, and price is read as a float.
		string path = "Conf/StrengthConf";
		string dataKey = "StrengthDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<StrengthData> results = new List<StrengthData>();
		JSONNode strengthDatas = node[dataKey];
		for(int i=0;i<strengthDatas.Count;i++){
			StrengthData data = new StrengthData();
			data.id = strengthDatas[i]["id"].AsInt;		
			data.price = strengthDatas[i]["price"].AsFloat;
			data.count = strengthDatas[i]["count"].AsInt;
			if(strengthDatas[i]["orgcount"] != null){
				data.orgcount =strengthDatas[i]["orgcount"].AsInt;				
			}
			data.desc = (string)strengthDatas[i]["desc"];
			if(strengthDatas[i]["bonus"] != null){
				data.bonus = strengthDatas[i]["bonus"].AsInt;
			}
			data.coinPath = (string)strengthDatas[i]["coinPath"];
			results.Add(data);
		}
		return results;
	}

	
	//解析 闯关模式关卡数据
	public static List<GameLevData> parseChallengeDatas(string path,string dataKey){
		// Reads the same core level fields as parseMissionDatas but skips awardType, obstacle,
		// specId, the multi-target fields, chestid and targetData.
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<GameLevData> results = new List<GameLevData>();
		JSONNode gameLevDatas = node[dataKey];
		for(int i=0;i<gameLevDatas.Count;i++){
			GameLevData gameLevData = new GameLevData();
			gameLevData.id = gameLevDatas[i]["id"].AsInt;
			gameLevData.reward = gameLevDatas[i]["reward"].AsInt;
			gameLevData.arrowCount = gameLevDatas[i]["arrowCount"].AsInt;
			gameLevData.degreeOfDifficulty = gameLevDatas[i]["degreeOfDifficulty"].AsFloat;
			gameLevData.minWind = gameLevDatas[i]["minWind"].AsFloat;
			gameLevData.maxWind = gameLevDatas[i]["maxWind"].AsFloat;
			gameLevData.distBridle = gameLevDatas[i]["distBridle"].AsFloat;
			gameLevData.bridleMoveType = (TargetType)gameLevDatas[i]["bridleMoveType"].AsInt;
			gameLevData.isOverAdvance = gameLevDatas[i]["isOverAdvance"].AsBool;
			if(gameLevData.bridleMoveType == TargetType.stationary || gameLevData.bridleMoveType == TargetType.olympics){
				gameLevData.bridleMoveRange = 0;
				gameLevData.bridleMoveCycle = 0;
			}else{				
				gameLevData.bridleMoveRange = gameLevDatas[i]["bridleMoveRange"].AsFloat;
				gameLevData.bridleMoveCycle = gameLevDatas[i]["bridleMoveCycle"].AsFloat;				
			}
			
			//射击场景
			if(gameLevDatas[i]["scene"] != null){
				gameLevData.scene = gameLevDatas[i]["scene"].AsInt;				
			}else{
				// A missing scene defaults to 2 in this parser, where the other parsers default to
				// 1.
				gameLevData.scene = 2;
			}
			// No targetData is read, so every challenge level carries an empty gameTargetList.
			gameLevData.gameTargetList = new List<GameTargetData>();
			//友盟ID
			gameLevData.umengID = (string)node["umengID"] + (gameLevData.id + 1);
			results.Add(gameLevData);
		}
		return results;		
	}
	
	//解析 奥运模式关卡数据
	public static List<GameLevData> parseOlympicsDatas(string path,string dataKey){
		// A narrower form of parseChallengeDatas. No scene or umengID is assigned, and
		// gameTargetList is again left empty.
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<GameLevData> results = new List<GameLevData>();
		JSONNode gameLevDatas = node[dataKey];
		for(int i=0;i<gameLevDatas.Count;i++){
			GameLevData gameLevData = new GameLevData();
			gameLevData.id = gameLevDatas[i]["id"].AsInt;
			gameLevData.reward = gameLevDatas[i]["reward"].AsInt;
			gameLevData.arrowCount = gameLevDatas[i]["arrowCount"].AsInt;
			gameLevData.degreeOfDifficulty = gameLevDatas[i]["degreeOfDifficulty"].AsFloat;
			gameLevData.minWind = gameLevDatas[i]["minWind"].AsFloat;
			gameLevData.maxWind = gameLevDatas[i]["maxWind"].AsFloat;
			gameLevData.distBridle = gameLevDatas[i]["distBridle"].AsFloat;
			gameLevData.bridleMoveType = (TargetType)gameLevDatas[i]["bridleMoveType"].AsInt;
			gameLevData.isOverAdvance = gameLevDatas[i]["isOverAdvance"].AsBool;
			// Same rule as the other level parsers: stationary and olympics types get a move range
			// and cycle of 0.
			if(gameLevData.bridleMoveType == TargetType.stationary || gameLevData.bridleMoveType == TargetType.olympics){
				gameLevData.bridleMoveRange = 0;
				gameLevData.bridleMoveCycle = 0;
			}else{				
				gameLevData.bridleMoveRange = gameLevDatas[i]["bridleMoveRange"].AsFloat;
				gameLevData.bridleMoveCycle = gameLevDatas[i]["bridleMoveCycle"].AsFloat;				
			}
			gameLevData.gameTargetList = new List<GameTargetData>();
			results.Add(gameLevData);
		}
		return results;		
	}
	
	//解析疯狂射击模式关卡的数据
	public static List<ClassicSoloData> parseClassicSoloDatas(){
		// Builds ClassicSoloData entries, each with a roundDatas list that holds wind, distance,
		// arrow count and difficulty per round in file order.
		string path = "Conf/ClassicSoloData";
		string dataKey = "classicSoloDatas";	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<ClassicSoloData> gameDataList = new List<ClassicSoloData>();
		JSONNode classicSoloDatas = node[dataKey];
		for(int i=0;i<classicSoloDatas.Count;i++){
			ClassicSoloData classicSoloData = new ClassicSoloData();
			classicSoloData.id = classicSoloDatas[i]["id"].AsInt;
			classicSoloData.reward = classicSoloDatas[i]["reward"].AsInt;
			classicSoloData.exp = classicSoloDatas[i]["exp"].AsInt;
			classicSoloData.degreeOfDifficulty = classicSoloDatas[i]["degreeOfDifficulty"].AsFloat;
			classicSoloData.fee = classicSoloDatas[i]["fee"].AsInt;
			classicSoloData.mapPath = (string)classicSoloDatas[i]["mapPath"];
			classicSoloData.minOnline = classicSoloDatas[i]["minOnline"].AsInt;
			classicSoloData.maxOnline = classicSoloDatas[i]["maxOnline"].AsInt;
			classicSoloData.threshold = classicSoloDatas[i]["threshold"].AsInt;
			classicSoloData.bridleCount = classicSoloDatas[i]["bridleCount"].AsInt;
			//射击场景
			if(classicSoloDatas[i]["scene"] != null){
				classicSoloData.scene = classicSoloDatas[i]["scene"].AsInt;				
			}else{
				// Missing scene and self both default to 1.
				classicSoloData.scene = 1;
			}
			//是否进行排名
			if(classicSoloDatas[i]["self"] != null){
				classicSoloData.self = classicSoloDatas[i]["self"].AsInt;				
			}else{
				classicSoloData.self = 1;
			}
			classicSoloData.bridleMoveType = (TargetType)classicSoloDatas[i]["bridleMoveType"].AsInt;
			// Unlike the level parsers, move range and cycle are read for every move type, with no
			// zeroing for stationary targets.
			classicSoloData.bridleMoveRange = classicSoloDatas[i]["bridleMoveRange"].AsFloat;
			classicSoloData.bridleMoveCycle = classicSoloDatas[i]["bridleMoveCycle"].AsFloat;
			classicSoloData.integration = classicSoloDatas[i]["integration"].AsInt;
			// partiOffset is read with no presence check, unlike the optional offsets in
			// parseEquipDatas.
			classicSoloData.partiOffset.x = classicSoloDatas[i]["partiOffset"]["x"].AsFloat;
			classicSoloData.partiOffset.y = classicSoloDatas[i]["partiOffset"]["y"].AsFloat;
			classicSoloData.partiOffset.z = classicSoloDatas[i]["partiOffset"]["z"].AsFloat;
			classicSoloData.roundDatas = new List<ClassicRoundData>();
			JSONNode roundDatas = classicSoloDatas[i]["roundDatas"];
			for(int j=0;j<roundDatas.Count;j++){
				ClassicRoundData rdata = new ClassicRoundData();
				rdata.minWind = roundDatas[j]["minWind"].AsFloat;
				rdata.maxWind = roundDatas[j]["maxWind"].AsFloat;
				rdata.distBridle = roundDatas[j]["distBridle"].AsFloat;
				rdata.arrowCount = roundDatas[j]["arrowCount"].AsInt;
				rdata.diffcult = roundDatas[j]["diffcult"].AsFloat;
				classicSoloData.roundDatas.Add(rdata);
			}
			//友盟ID
			classicSoloData.umengID = (string)node["umengID"] + classicSoloData.id;
			gameDataList.Add(classicSoloData);
		}
		return gameDataList;
	}
	
	//疯狂射击模式Server AI参数
	public static List<GameAiMatch> ParseClassicAiMatchDatas(){
		// A flat list of GameAiMatch rows, one per entry. minScore and maxScore are read as
		// integers here, while the A-variant parsers read them as floats.
		string path = "Conf/ClassicAiMatch";
		string dataKey = "ClassicAiMatchData";	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<GameAiMatch> aiMatchDatas = new List<GameAiMatch>();
		JSONNode classicAiMatchDatas = node[dataKey];
		for(int i=0;i<classicAiMatchDatas.Count;i++){
			GameAiMatch aiMatchData = new GameAiMatch();
			aiMatchData.id = classicAiMatchDatas[i]["id"].AsInt;
			aiMatchData.minScore = classicAiMatchDatas[i]["minScore"].AsInt;
			aiMatchData.maxScore = classicAiMatchDatas[i]["maxScore"].AsInt;
			aiMatchData.normPlayProb = classicAiMatchDatas[i]["normPlayProb"].AsFloat;
			aiMatchData.diffcultResistance = classicAiMatchDatas[i]["diffcultResistance"].AsFloat;
			aiMatchData.grow = classicAiMatchDatas[i]["grow"].AsInt;
			aiMatchData.needIntegration = classicAiMatchDatas[i]["needIntegration"].AsInt;
			aiMatchDatas.Add(aiMatchData);
		}
		return aiMatchDatas;
	}
	
	//疯狂射击模式AI思考数据A
	public static List<WelromexAiData> ParseClassicAiMatchADatas(){
		// A two-level structure: each WelromexAiData has an id and a levData array whose rows
		// become GameAiMatch objects. In those rows the level key is stored in the id field.
		string path = "Conf/ClassicAiMatchA";
		string dataKey = "ClassicAiMatchData";	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<WelromexAiData> welromexDatas = new List<WelromexAiData>();
		JSONNode classicAiMatchDatas = node[dataKey];
		for(int i=0;i<classicAiMatchDatas.Count;i++){
			WelromexAiData welromexData = new WelromexAiData();
			welromexData.id = classicAiMatchDatas[i]["id"].AsInt;
			welromexData.matchData = new List<GameAiMatch>();
			JSONNode levDatas = classicAiMatchDatas[i]["levData"];
			for(int j=0;j<levDatas.Count;j++){
				GameAiMatch aiMatchData = new GameAiMatch();
				aiMatchData.id = levDatas[j]["level"].AsInt;
				aiMatchData.minScore = levDatas[j]["minScore"].AsFloat;
				aiMatchData.maxScore = levDatas[j]["maxScore"].AsFloat;
				aiMatchData.minEvaluate = levDatas[j]["minEvaluate"].AsInt;
				aiMatchData.reWinRate = levDatas[j]["reWinRate"].AsFloat;
				welromexData.matchData.Add(aiMatchData);
			}
			welromexDatas.Add(welromexData);
		}
		return welromexDatas;
	}
	
	//急速模式AI模式A
	public static List<WelromexAiData> ParseRushAiMatchADatas(){
		// Matches ParseClassicAiMatchADatas except for the resource and key, and it adds
		// minShootInterval and maxShootInterval to each row.
		string path = "Conf/RushAiMatchA";
		string dataKey = "RushAiMatchData";	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<WelromexAiData> welromexDatas = new List<WelromexAiData>();
		JSONNode classicAiMatchDatas = node[dataKey];
		for(int i=0;i<classicAiMatchDatas.Count;i++){
			WelromexAiData welromexData = new WelromexAiData();
			welromexData.id = classicAiMatchDatas[i]["id"].AsInt;
			welromexData.matchData = new List<GameAiMatch>();
			JSONNode levDatas = classicAiMatchDatas[i]["levData"];
			for(int j=0;j<levDatas.Count;j++){
				GameAiMatch aiMatchData = new GameAiMatch();
				aiMatchData.id = levDatas[j]["level"].AsInt;
				aiMatchData.minScore = levDatas[j]["minScore"].AsFloat;
				aiMatchData.maxScore = levDatas[j]["maxScore"].AsFloat;
				aiMatchData.minEvaluate = levDatas[j]["minEvaluate"].AsInt;
				aiMatchData.reWinRate = levDatas[j]["reWinRate"].AsFloat;
				aiMatchData.minShootInterval = levDatas[j]["minShootInterval"].AsFloat;
				aiMatchData.maxShootInterval = levDatas[j]["maxShootInterval"].AsFloat;
				welromexData.matchData.Add(aiMatchData);
			}
			welromexDatas.Add(welromexData);
		}
		return welromexDatas;
	}
	
	//解析急速模式关卡的数据
	public static List<RushData> parseRushSoloDatas(){
		// Same shape as parseClassicSoloDatas without roundDatas. Wind and distance are single
		// per-level values here instead of per-round lists.
		string path = "Conf/RushData";
		string dataKey = "RushDataDatas";	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<RushData> gameDataList = new List<RushData>();
		JSONNode rushDatas = node[dataKey];
		for(int i=0;i<rushDatas.Count;i++){
			RushData rushData = new RushData();					
			rushData.id = rushDatas[i]["id"].AsInt;
			rushData.reward = rushDatas[i]["reward"].AsInt;
			rushData.exp = rushDatas[i]["exp"].AsInt;
			rushData.degreeOfDifficulty = rushDatas[i]["degreeOfDifficulty"].AsFloat;
			rushData.distBridle = rushDatas[i]["distBridle"].AsFloat;
			rushData.minWind = rushDatas[i]["minWind"].AsFloat;
			rushData.maxWind = rushDatas[i]["maxWind"].AsFloat;
			rushData.integration = rushDatas[i]["integration"].AsInt;
			rushData.fee = rushDatas[i]["fee"].AsInt;
			rushData.mapPath = (string)rushDatas[i]["mapPath"];
			rushData.minOnline = rushDatas[i]["minOnline"].AsInt;
			rushData.maxOnline = rushDatas[i]["maxOnline"].AsInt;
			rushData.threshold = rushDatas[i]["threshold"].AsInt;
			rushData.partiOffset.x = rushDatas[i]["partiOffset"]["x"].AsFloat;
			rushData.partiOffset.y = rushDatas[i]["partiOffset"]["y"].AsFloat;
			rushData.partiOffset.z = rushDatas[i]["partiOffset"]["z"].AsFloat;
			rushData.bridleCount = rushDatas[i]["bridleCount"].AsInt;
			//射击场景
			if(rushDatas[i]["scene"] != null){
				rushData.scene = rushDatas[i]["scene"].AsInt;				
			}else{
				rushData.scene = 1;
			}
			//是否进行排名
			if(rushDatas[i]["self"] != null){
				rushData.self = rushDatas[i]["self"].AsInt;				
			}else{
				rushData.self = 1;
			}
			rushData.bridleMoveType = (TargetType)rushDatas[i]["bridleMoveType"].AsInt;
			rushData.bridleMoveRange = rushDatas[i]["bridleMoveRange"].AsFloat;
			rushData.bridleMoveCycle = rushDatas[i]["bridleMoveCycle"].AsFloat;
			//友盟ID
			rushData.umengID = (string)node["umengID"] + rushData.id;
			gameDataList.Add(rushData);
		}
		return gameDataList;
	}
	
	//急速模式Server AI参数
	public static List<GameAiMatch> ParseRushAiMatchDatas(){
		// Same fields as ParseClassicAiMatchDatas, plus the two shoot-interval fields.
		string path = "Conf/RushAiMatch";
		string dataKey = "RushAiMatchData";	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<GameAiMatch> aiMatchDatas = new List<GameAiMatch>();
		JSONNode rushAiMatchDatas = node[dataKey];
		for(int i=0;i<rushAiMatchDatas.Count;i++){
			GameAiMatch aiMatchData = new GameAiMatch();
			aiMatchData.id = rushAiMatchDatas[i]["id"].AsInt;
			aiMatchData.minScore = rushAiMatchDatas[i]["minScore"].AsInt;
			aiMatchData.maxScore = rushAiMatchDatas[i]["maxSocre"].AsInt;
			aiMatchData.normPlayProb = rushAiMatchDatas[i]["normPlayProb"].AsFloat;			
			aiMatchData.diffcultResistance = rushAiMatchDatas[i]["diffcultResistance"].AsFloat;
			aiMatchData.grow = rushAiMatchDatas[i]["grow"].AsInt;
			aiMatchData.needIntegration = rushAiMatchDatas[i]["needIntegration"].AsInt;
			aiMatchData.minShootInterval = rushAiMatchDatas[i]["minShootInterval"].AsFloat;
			aiMatchData.maxShootInterval = rushAiMatchDatas[i]["maxShootInterval"].AsFloat;
			aiMatchDatas.Add(aiMatchData);
		}
		return aiMatchDatas;
	}
	
	//礼包配置
	public static List<GiftData> ParseGiftDatas(){
		// Reads the same file and key as ParseRechargeGiftDatas but keeps only entries whose type
		// is gradeLev or winGame. The other parser keeps exactly the rest, so each entry lands in
		// one of the two lists.
		string path = "Conf/GiftData";
		string dataKey = "GiftDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<GiftData> results = new List<GiftData>();
		JSONNode giftDatas = node[dataKey];
		for(int i=0;i<giftDatas.Count;i++){
			GiftData daily = new GiftData();
			daily.id = giftDatas[i]["id"].AsInt;
			daily.desc = (string)giftDatas[i]["desc"];
			daily.type = (GiftType)giftDatas[i]["type"].AsInt;
			// Entries of any other type are skipped entirely rather than added with empty data.
			if(daily.type == GiftType.gradeLev || daily.type == GiftType.winGame){
				JSONNode levDatas  = giftDatas[i]["levData"];
				int count = levDatas.Count;
				List<GiftLevData> levList = new List<GiftLevData>();
				for(int j=0;j<count;j++){
					GiftLevData levData = new GiftLevData();
					// Each levData row carries integer min and max values plus the paired award
					// lists built below.
					levData.min = levDatas[j]["min"].AsInt;
					levData.max = levDatas[j]["max"].AsInt;
					JSONNode typeDatas = levDatas[j]["awtype"];
					JSONNode awardDatas = levDatas[j]["award"];
					// Only matched pairs are kept: len is the smaller of the awtype and award
					// counts. With 3 types and 2 awards, just the first 2 pairs are read and the
					// third type is dropped, so types[k] and awards[k] stay aligned.
					int len = typeDatas.Count;
					if(len > awardDatas.Count){
						len = awardDatas.Count;
					}
					List<AwardType> types = new List<AwardType>();
					List<int> awards = new List<int>();
					for(int k=0;k<len;k++){
						AwardType type = (AwardType)typeDatas[k].AsInt;
						int reward = awardDatas[k].AsInt;
						types.Add(type);
						awards.Add(reward);
						
					}
					levData.awtype = types;
					levData.award = awards;
					levList.Add(levData);
				}
				daily.levDatas = levList;
				results.Add(daily);
			}
		}
		return results;
	}
	
	
	//充值礼包配置
	public static List<RechargeGiftData> ParseRechargeGiftDatas(){
		// Same file and key as ParseGiftDatas.
		string path = "Conf/GiftData";
		string dataKey = "GiftDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<RechargeGiftData> results = new List<RechargeGiftData>();
		JSONNode giftDatas = node[dataKey];
		for(int i=0;i<giftDatas.Count;i++){
			RechargeGiftData daily = new RechargeGiftData();
			daily.id = giftDatas[i]["id"].AsInt;
			daily.desc = (string)giftDatas[i]["desc"];
			daily.priceDesc = (string)giftDatas[i]["priceDesc"];
			daily.imgPath = (string)giftDatas[i]["img"];
			daily.type = (GiftType)giftDatas[i]["type"].AsInt;
			// Keeps the complement of the ParseGiftDatas filter: every type except gradeLev and
			// winGame.
			if(daily.type != GiftType.gradeLev && daily.type != GiftType.winGame){
				JSONNode awardDatas = giftDatas[i]["awardDatas"];
				int count = awardDatas.Count;
				List<RechargeAwardData> levList = new List<RechargeAwardData>();
				for(int j=0;j<count;j++){
					RechargeAwardData levData = new RechargeAwardData();
					JSONNode typeDatas = awardDatas[j]["awtype"];
					JSONNode awardDatas2 = awardDatas[j]["award"];
					JSONNode awardIdDatas = awardDatas[j]["awardId"];
					// len is the smaller of the awtype and award counts, as in ParseGiftDatas.
					// awardId is read at the same index k, so the three lists grow together.
					int len = typeDatas.Count;
					if(len > awardDatas2.Count){
						len = awardDatas2.Count;
					}
					List<AwardType> types = new List<AwardType>();
					List<int> awards = new List<int>();
					List<int> awardIds = new List<int>();
					for(int k=0;k<len;k++){
						AwardType type = (AwardType)typeDatas[k].AsInt;
						int reward = awardDatas2[k].AsInt;
						int awardId = awardIdDatas[k].AsInt;
						types.Add(type);
						awards.Add(reward);
						awardIds.Add(awardId);
					}
					levData.awtype = types;
					levData.award = awards;
					levData.awardId = awardIds;
					levList.Add(levData);
				}
				daily.awardDatas = levList;
				results.Add(daily);
			}
		}
		return results;
	}
	
	//解析闯关描述数据
	public static List<DsecPrimitive> ParseGameDescDatas(){
		// Plain rows of id and text.
		string path = "Conf/GameDesc";
		string dataKey = "DescDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<DsecPrimitive> results = new List<DsecPrimitive>();
		JSONNode descDatas = node[dataKey];
		for(int i=0;i<descDatas.Count;i++){
			DsecPrimitive desc = new DsecPrimitive();
			desc.id = descDatas[i]["id"].AsInt;
			desc.desc = (string)descDatas[i]["desc"];
			results.Add(desc);
		}
		return results;
	}
	
	//解析日常配置数据
	public static List<DailyData> ParseDailyDatas(){
		// conddata is optional. hasChest goes through Convert.ToBoolean, so any non-zero integer
		// is true.
		string path = "Conf/DailyTask";
		string dataKey = "DailyDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<DailyData> results = new List<DailyData>();
		JSONNode dailys = node[dataKey];
		for(int i=0;i<dailys.Count;i++){
			DailyData daily = new DailyData();
			daily.id = dailys[i]["id"].AsInt;
			daily.desc = (string)dailys[i]["desc"];
			if(dailys[i]["conddata"] != null){
				daily.conddata = dailys[i]["conddata"].AsInt;
			}
			daily.passdata = dailys[i]["passdata"].AsInt;
			daily.task = (TaskType)dailys[i]["task"].AsInt;
			daily.hasChest = Convert.ToBoolean(dailys[i]["hasChest"].AsInt);
			JSONNode typeDatas = dailys[i]["awtype"];
			JSONNode awardDatas = dailys[i]["award"];
			// Here len takes the larger of the awtype and award counts, the opposite of the gift
			// parsers. With 2 types and 3 awards the loop runs 3 times, and each pass adds to both
			// lists, so they always end up the same length.
			int len = typeDatas.Count;
			if(len < awardDatas.Count){
				len = awardDatas.Count;
			}
			daily.awtype = new List<AwardType>();
			daily.award = new List<int>();
			for(int j=0;j<len;j++){
				daily.awtype.Add((AwardType)typeDatas[j].AsInt);
				daily.award.Add(awardDatas[j].AsInt);
			}
			results.Add(daily);
		}
		return results;
	}
	
	//解析签到配置数据
	public static List<SignInData> ParseSignDatas(){
		string path = "Conf/SignInData";
		string dataKey = "SignInDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<SignInData> results = new List<SignInData>();
		JSONNode signs = node[dataKey];
		for(int i=0;i<signs.Count;i++){
			SignInData sign = new SignInData();
			sign.id = signs[i]["id"].AsInt;			
			sign.awtype = (AwardType)signs[i]["awtype"].AsInt;			
			sign.award = signs[i]["award"].AsInt;		
			results.Add(sign);
		}
		return results;
	}
	
	//解析成就配置数据
	public static List<AchievementData> ParseAchievementDatas(){
		// Same steps as ParseDailyDatas, except that achiev becomes an AchievementType and
		// hasChest is optional.
		string path = "Conf/achievement";
		string dataKey = "AchievementDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<AchievementData> results = new List<AchievementData>();
		JSONNode achievements = node[dataKey];
		for(int i=0;i<achievements.Count;i++){
			AchievementData achievement = new AchievementData();
			achievement.id = achievements[i]["id"].AsInt;
			achievement.desc = (string)achievements[i]["desc"];
			if(achievements[i]["conddata"] != null){
				achievement.conddata = achievements[i]["conddata"].AsInt;
			}
			achievement.passdata = achievements[i]["passdata"].AsInt;
			achievement.achiev = (AchievementType)achievements[i]["achiev"].AsInt;
			if(achievements[i]["hasChest"] != null){
				achievement.hasChest = Convert.ToBoolean(achievements[i]["hasChest"].AsInt);
			}
			JSONNode typeDatas = achievements[i]["awtype"];
			JSONNode awardDatas = achievements[i]["award"];
			// Same larger-count rule as ParseDailyDatas.
			int len = typeDatas.Count;
			if(len < awardDatas.Count){
				len = awardDatas.Count;
			}
			achievement.awtype = new List<AwardType>();
			achievement.award = new List<int>();
			for(int j=0;j<len;j++){
				achievement.awtype.Add((AwardType)typeDatas[j].AsInt);
				achievement.award.Add(awardDatas[j].AsInt);
			}
			results.Add(achievement);
		}
		return results;
	}
	
	//解析宝箱配置数据
	public static List<ChestData> ParseChestDatas(){
		// Each chest is just an id plus paired award lists, built with the same larger-count rule
		// as ParseDailyDatas.
		string path = "Conf/ChestData";
		string dataKey = "ChestDatas";
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<ChestData> results = new List<ChestData>();
		JSONNode chests = node[dataKey];
		for(int i=0;i<chests.Count;i++){
			ChestData chest = new ChestData();
			chest.id = chests[i]["id"].AsInt;			
			JSONNode typeDatas = chests[i]["awtype"];
			JSONNode awardDatas = chests[i]["award"];
			int len = typeDatas.Count;
			if(len < awardDatas.Count){
				len = awardDatas.Count;
			}
			chest.awtype = new List<AwardType>();
			chest.award = new List<int>();
			for(int j=0;j<len;j++){
				chest.awtype.Add((AwardType)typeDatas[j].AsInt);
				chest.award.Add(awardDatas[j].AsInt);
			}
			results.Add(chest);
		}
		return results;
	}
	
	//解析背景目标数据
	public static List<SpecicalTargetData> ParseSpecicalTargetDatas(TargetType type){
		string dataKey = string.Empty;
		string path = string.Empty;
		// baloon and gift each pick their own file and key. Any other TargetType, not only a
		// bottle type, falls through to the bottle file.
		if(type == TargetType.baloon){
			dataKey = "ballonDatas";
			path = "Conf/BallonData";
		}else if(type == TargetType.gift){
			dataKey = "giftTargetDatas";
			path = "Conf/GiftTargetData";
		}else{
			dataKey = "bottleTargetDatas";
			path = "Conf/BottleTargetData";
		}	
		TextAsset textAsset = Resources.Load (path) as TextAsset;
		JSONNode node = JSON.Parse (textAsset.text);
		List<SpecicalTargetData> results = new List<SpecicalTargetData>();
		JSONNode datas = node[dataKey];
		for(int i=0;i<datas.Count;i++){
			SpecicalTargetData data = new SpecicalTargetData();
			data.id = datas[i]["id"].AsInt;
			data.indicate = (IndicateType)datas[i]["indicate"].AsInt;
			// The JSON key indInterval fills indicateInterval, and suppleInterval fills
			// suppleSpeed.
			data.indicateInterval = datas[i]["indInterval"].AsFloat;
			data.rowCount = datas[i]["rowCount"].AsInt;
			data.moveType = (SpecTargetMoveType)datas[i]["moveType"].AsInt;
			data.moveRange = datas[i]["moveRange"].AsFloat;
			data.moveCycle = datas[i]["moveCycle"].AsFloat;
			data.isSupple = datas[i]["isSupple"].AsInt;
			data.suppleSpeed = datas[i]["suppleInterval"].AsFloat;
			//是否有多个数组
			if(datas[i]["childArray"] != null){
				// A missing childArray defaults to 1, and a missing arrayType defaults to regular.
				data.childArray = datas[i]["childArray"].AsInt;				
			}else{
				data.childArray = 1;
			}
			//障碍物类型
			if(datas[i]["arrayType"] != null){
				data.arrayType = (TargetArrayType)datas[i]["arrayType"].AsInt;				
			}else{
				data.arrayType = TargetArrayType.regular;
			}
			
			//动态障碍物的是否变化
			if(datas[i]["isChange"] != null){
				// changeInterval is read only when isChange is present. Without isChange both are
				// zeroed, even if changeInterval appears in the entry.
				data.isChange = datas[i]["isChange"].AsInt;
				data.changeInterval = datas[i]["changeInterval"].AsFloat;									
			}else{
				data.isChange = 0;
				data.changeInterval = 0;
			}
			
			// color and scale are integer arrays copied in order into new lists.
			data.color = new List<int>();
			JSONNode colorArray = datas[i]["color"];
			for(int j=0;j<colorArray.Count;j++){
				data.color.Add(colorArray[j].AsInt);
			}
			data.scale = new List<int>();
			JSONNode scaleArray = datas[i]["scale"];
			for(int j=0;j<scaleArray.Count;j++){
				data.scale.Add(scaleArray[j].AsInt);
			}
			
			results.Add(data);
		}
		return results;
	}
}
