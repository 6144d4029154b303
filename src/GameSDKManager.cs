/*
 * Connects the game to platform services: Google Play leaderboards and opponent matching, Facebook
 * login and friend scores, ad and video requests, and in-app billing, along with the OnMessage
 * handlers that receive the replies. Multi-step social operations run as a small state machine. A
 * Begin method resets the shared step list, queues ProcFlow entries that each name a step and the
 * positions to go to next, sets status to waiting and calls DoNextSdkProc. Each step issues one
 * request, and the matching OnMessage handler parses the reply into fields such as GGPLBList,
 * selfGGPLB or facebookRankList before calling DoNextSdkProc again, until an endSdkProc entry
 * returns status to idle. When GameConfig.isUseSDK is false, most flow steps call
 * SDKTestCaseManager methods instead, while video and purchase requests remember their caller in
 * the static callbackClass for a single reply.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;
using DG.Tweening;

public class GameSDKManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it holds whichever instance ran Awake last.
	/// </summary>
	public static GameSDKManager s_instance;
	/// <summary>
	/// Caller to notify for the single-reply requests. ShowVideo, RequestProducts and DoBilling set
	/// it, and OnMessageVideoReward, OnMessageProducts and OnMessageBilling read it, so a newer
	/// request replaces the caller of an older one.
	/// </summary>
	public static UnityEngine.Object callbackClass;
	private const string ANDROID_CLASS = "com.galvotia.archery.archerybow.GameJavaHelper";
	
	/// <summary>
	/// Static and shared by every request; it is waiting while a flow runs, and most OnMessage
	/// handlers drop any reply that arrives while it is not waiting.
	/// </summary>
	public static SDKStatus status = SDKStatus.idle;
	/// <summary>
	/// Names the request in flight. Each step method sets it and so does ShowVideo, so both flows
	/// and video ads write to the same field. Handlers compare it with what they expect in order to
	/// reject replies that belong to another step, and the video reward handler branches on it.
	/// </summary>
	public static SDKEventType eventType = SDKEventType.endSdkProc;
	
	public FacebookUserInfo selfInfo = new FacebookUserInfo();
	public String contryName = string.Empty;
	public List<GooglePlayScoreInfo> GGPLBList = new List<GooglePlayScoreInfo>();
	public GooglePlayScoreInfo selfGGPLB = new GooglePlayScoreInfo();
	private bool isFacebookLogin = false;
	public bool isGoogleLogin = false;
	
	public Texture2D headTexture = null;
	public bool isLoadTexture = false;
	public Texture2D OpponentTexture = null;
	public bool isFindOpponent = false;
	
	#region ios
	/// <summary>
	/// Holds FacebookUserInfo objects. ParseFBUsrScore fills it with ids, names and scores, and
	/// ParseOneFBUsrInfo then adds picture urls one reply at a time.
	/// </summary>
	System.Collections.ArrayList facebookRankList = new System.Collections.ArrayList();//好友
	
	
	#endregion
	
	/// <summary>
	/// Parameters of the current flow (score, leaderboard index, id) plus the expected and received
	/// counts for the friend-info replies.
	/// </summary>
	SDKProcessData processData = new SDKProcessData();
	/// <summary>
	/// Entries of the current flow, in order; ProcFlow next-step values refer to positions in this
	/// list counted from 1.
	/// </summary>
	private static List<ProcFlow> sdkProcess = new List<ProcFlow>();	
	/// <summary>
	/// Position of the current step in sdkProcess, counted from 1. A value of 0 means the flow has
	/// not started, and DoNextSdkProc ignores calls when the value is -1.
	/// </summary>
	private int proStep = 0;
	
	/// <summary>
	/// Seconds spent in the two timed steps. Only ResetSdkProc sets it back to zero.
	/// </summary>
	private float procLastTime = 0f;

	void Awake()
	{
		// Registers this component as the instance reachable through s_instance.
		s_instance = this;
	}
	// Use this for initialization
	void Start()
	{
		// Begins idle, so stray replies are rejected until a Begin method runs.
		status = SDKStatus.idle;
		procLastTime = 0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Gives the two multi-reply steps a time limit. While the flow waits on friend pictures or
		// on the leaderboard load, frame time accumulates, and once it reaches
		// GameConfig.waitingTimeForSDK the flow advances as if the step had succeeded. Other steps
		// wait with no limit.
		if(status == SDKStatus.waiting)
		{
			if(eventType == SDKEventType.achieveRankUsrInfo)
			{
				procLastTime+=Time.deltaTime;
				if(procLastTime>=GameConfig.waitingTimeForSDK)
				{
					DoNextSdkProc(true);
				}
			}
			if(eventType == SDKEventType.loadGGPCenterLB)
			{
				procLastTime+=Time.deltaTime;
				if(procLastTime>=GameConfig.waitingTimeForSDK)
				{
					DoNextSdkProc(true);
				}
			}
		}
	}
	
	#region sdkProc
	public void ResetSdkProc()
	{
		// Emptying the static list also makes later calls to DoNextSdkProc return at its
		// empty-list check. processData.index is not reset here; SetProcData sets it afterwards.
		proStep = 0;
		sdkProcess.Clear();
		
		processData.collectCount = 0;
		processData.curCollectCount = 0;
		processData.score = 0;
		processData.usrId = string.Empty;
		procLastTime = 0f;
	}
	
	public void AddChildPro(ProcFlow flow)
	{
		// Position in the list is the step number that next-step values refer to, so entries must
		// be added in flow order.
		sdkProcess.Add(flow);
	}

	public void BeginLoginProc()
	{
		// Reset must come before SetProcData and the queued entries, because it clears both the
		// list and processData.
		ResetSdkProc();
		SetProcData();
		
		// Both targets of the login step point to entry 2, endSdkProc, so the outcome only shows
		// in isFacebookLogin.
		AddChildPro(new ProcFlow(SDKEventType.faceBookLogin, 2, 2));	

		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));	
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	public void BeginLoginWithUsrInfoProc(UnityEngine.Object callbackClss)
	{
		// Already logged in: returns without starting a flow, so the caller's login callback is
		// not invoked.
		if(isFacebookLogin)
		{
			return;
		}
		ResetSdkProc();
		SetProcData();
		
		// Failure at any of the first three entries jumps to entry 5, which ends the flow without
		// calling callbackLogin.
		AddChildPro(new ProcFlow(SDKEventType.faceBookLogin, 2, 5));
		AddChildPro(new ProcFlow(SDKEventType.refreshMyFBInfo, 3, 5));
		AddChildPro(new ProcFlow(SDKEventType.refreshMyScore, 4, 5));
		AddChildPro(new ProcFlow(SDKEventType.callbackLogin, 5, 5, callbackClss));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	public void BeginSumbitFBScoreProc(int score)
	{
		ResetSdkProc();
		SetProcData(string.Empty,score);
		
		// Both outcomes lead to entry 2, so the upload result only shows in the log.
		AddChildPro(new ProcFlow(SDKEventType.sumbitScoreToFB, 2, 2));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	public void BeginGetFBRankProc(UnityEngine.Object callbackClssRank)
	{
		// Requires a prior Facebook login; otherwise neither rank callback fires.
		if(!isFacebookLogin)
		{
			return;
		}
		ResetSdkProc();
		SetProcData();
		
		// Layout: 1 score fetch, 2 friend info, 3 success callback, 4 failure callback, 5 end. A
		// failed score fetch jumps to entry 4, while the friend-info step always advances on its
		// success target.
		AddChildPro(new ProcFlow(SDKEventType.achieveRankScore, 2, 4));
		AddChildPro(new ProcFlow(SDKEventType.achieveRankUsrInfo, 3, 4));
		AddChildPro(new ProcFlow(SDKEventType.callbackFBRankSuc, 5, 5, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.callbackFBRankFail, 5, 5, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	public void BeginLoginGetFBRankProc(UnityEngine.Object callbackClssLogin,UnityEngine.Object callbackClssRank)
	{		
		// Unlike BeginLoginWithUsrInfoProc, this does not check isFacebookLogin first.
		ResetSdkProc();
		SetProcData();
		
		// Nine entries. Failure at any step from login through the rank score jumps to entry 8, so
		// the rank caller receives LoadFailCallback. A failure before entry 4 also means the login
		// caller is never called.
		AddChildPro(new ProcFlow(SDKEventType.faceBookLogin, 2, 8));
		AddChildPro(new ProcFlow(SDKEventType.refreshMyFBInfo, 3, 8));
		AddChildPro(new ProcFlow(SDKEventType.refreshMyScore, 4, 8));
		AddChildPro(new ProcFlow(SDKEventType.callbackLogin, 5, 8, callbackClssLogin));
		AddChildPro(new ProcFlow(SDKEventType.achieveRankScore, 6, 8));
		AddChildPro(new ProcFlow(SDKEventType.achieveRankUsrInfo, 7, 8));
		AddChildPro(new ProcFlow(SDKEventType.callbackFBRankSuc, 9, 9, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.callbackFBRankFail, 9, 9, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	#endregion
	#region 谷歌GooglePlay
	/// <summary>
	/// 登录Google Play
	/// </summary>
	public void BeginGGPLoginWithUsrInfoProc(UnityEngine.Object callbackClss)
	{
		// Four entries: login, own leaderboard entry, login callback, end. A failed login jumps to
		// entry 4 and skips the callback.
		ResetSdkProc();
		SetProcData();
		
		AddChildPro(new ProcFlow(SDKEventType.googleplusLogin, 2, 4));
		AddChildPro(new ProcFlow(SDKEventType.loadGGPSelfLB, 3, 4));
		AddChildPro(new ProcFlow(SDKEventType.callbackLogin, 4, 4, callbackClss));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}

	/// <summary>
	/// 提交google play 排行分数
	/// </summary>
	/// <param name="score">分数.</param>
	/// <param name="index">0 ：经典模式  1：计时模式</param>
	public void BeginSumbitGGPScoreProc(int score,int index=0)
	{
		ResetSdkProc();
		// Score and mode are stored in processData, where the sumbitScoreToGGP step reads them.
		SetProcData(string.Empty,score,index);
		
		AddChildPro(new ProcFlow(SDKEventType.sumbitScoreToGGP, 2, 2));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	/// <summary>
	/// 获取google play 的全服排行
	/// </summary>
	/// <param name="callbackClssRank">Callback class rank.</param>
	/// <param name="idx">0 ：经典模式  1：计时模式</param>
	public void BeginLoadGGPLBProc(UnityEngine.Object callbackClssRank,int idx = 0)
	{
		// Requires a successful Google login beforehand; otherwise the caller gets no callback.
		if(!isGoogleLogin)
		{
			return;
		}
		Debug.Log("BeginLoadGGPLBProc");
		ResetSdkProc();
		SetProcData(string.Empty,score: 0,idx: idx);
		
		// Entries: 1 refresh own entry, 2 load leaderboard idx, 3 success callback, 4 failure
		// callback, 5 end.
		AddChildPro(new ProcFlow(SDKEventType.updateGGPSelfLB, 2, 4));
		AddChildPro(new ProcFlow(SDKEventType.loadGGPCenterLB, 3, 4));
		AddChildPro(new ProcFlow(SDKEventType.callbackGGPLBSuc, 5, 5, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.callbackGGPLBFail, 5, 5, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	public void BeginLoginLoadGGPLBProc(UnityEngine.Object callbackClssLogin,UnityEngine.Object callbackClssRank)
	{		
		// Not guarded by isGoogleLogin. The login step is always queued first.
		ResetSdkProc();
		SetProcData();
		
		// A login failure jumps to entry 7 and ends with neither callback. The leaderboard load
		// goes to entry 5 on success or 6 on failure.
		AddChildPro(new ProcFlow(SDKEventType.googleplusLogin, 2, 7));
		AddChildPro(new ProcFlow(SDKEventType.loadGGPSelfLB, 3, 7));
		AddChildPro(new ProcFlow(SDKEventType.callbackLogin, 4, 7, callbackClssLogin));
		AddChildPro(new ProcFlow(SDKEventType.loadGGPCenterLB, 5, 6));
		AddChildPro(new ProcFlow(SDKEventType.callbackGGPLBSuc, 7, 7, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.callbackGGPLBFail, 7, 7, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}
	
	public void BeginMatchOneOppentProc(UnityEngine.Object callbackClssRank,int idx = 0)
	{
		Debug.Log("BeginMatchOneOppentProc");
		// The matching step reads idx from processData, so it is stored here before the flow
		// starts.
		ResetSdkProc();
		SetProcData(string.Empty,score: 0,idx: idx);
		
		// Failure at login, own entry or match jumps to entry 5 and ends. Only a successful match
		// reaches callBackMatchOppentSuc.
		AddChildPro(new ProcFlow(SDKEventType.googleplusLogin, 2, 5));
		AddChildPro(new ProcFlow(SDKEventType.loadGGPSelfLB, 3, 5));
		AddChildPro(new ProcFlow(SDKEventType.matchOneOppent, 4, 5));
		AddChildPro(new ProcFlow(SDKEventType.callBackMatchOppentSuc, 5, 5, callbackClssRank));
		AddChildPro(new ProcFlow(SDKEventType.endSdkProc, -1, -1));
		
		status = SDKStatus.waiting;
		DoNextSdkProc();
	}

	#endregion
	public String GetStepName(SDKEventType type)
	{
		// Gives readable names for the step log in DoNextSdkProc. Types not listed here, including
		// showGGPLB and the video events, come back as "error Proc".
		switch(type)
		{
		case SDKEventType.googleplusLogin:
			return "googleplusLogin";
		case SDKEventType.loadGGPSelfLB:
			return "loadGGPSelfLB";
		case SDKEventType.updateGGPSelfLB:
			return "updateGGPSelfLB";
		case SDKEventType.loadGGPCenterLB:
			return "loadGGPCenterLB";
		case SDKEventType.sumbitScoreToGGP:
			return "sumbitScoreToGGP";
		case SDKEventType.matchOneOppent:
			return "matchOneOppent";
			
		case SDKEventType.faceBookLogin:
			return "faceBookLogin";
		case SDKEventType.refreshMyFBInfo:
			return "refreshMyFBInfo";
		case SDKEventType.refreshMyScore:
			return "refreshMyScore";
		case SDKEventType.achieveRankScore:
			return "achieveRankScore";
		case SDKEventType.achieveRankUsrInfo:
			return "achieveRankUsrInfo";
		case SDKEventType.sumbitScoreToFB:
			return "sumbitScoreToFB";
			
		case SDKEventType.callbackLogin:
			return "callbackLogin";
		case SDKEventType.callbackFBRankSuc:
			return "callbackFBRankSuc";
		case SDKEventType.callbackFBRankFail:
			return "callbackFBRankFail";
		case SDKEventType.callbackGGPLBSuc:
			return "callbackGGPLBSuc";
		case SDKEventType.callbackGGPLBFail:
			return "callbackGGPLBFail";
		case SDKEventType.callBackMatchOppentSuc:
			return "callBackMatchOppentSuc";
			
		case SDKEventType.endSdkProc:
			return "endSdkProc";
			
		default:
			return "error Proc";
		}
	}
	#region  AdUtil
	/// <summary>
	/// 登录GP时要准备的数据
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="score">Score.</param>
	/// <param name="idx">0 ：经典模式  1：计时模式</param>
	public void SetProcData(string id="",int score=0, int idx = 0)
	{
		// Every Begin method calls this right after ResetSdkProc. idx selects the leaderboard for
		// later steps: 0 means classic, and any other value means timemode.
		processData.usrId=id;
		processData.score=score;
		processData.index=idx;
	}
	
	public void DoNextSdkProc(bool lastProcRet = true)
	{
		// -1 stops any further advance.
		if(proStep==-1)
		{
			return;
		}
		if(sdkProcess==null)
		{
			return;
		}
		// Happens after EndProc or ResetSdkProc, so replies that arrive late from a finished flow
		// stop here.
		if(sdkProcess.Count==0)
		{
			return;
		}
		// Reads the next position from the entry that just ran. Example in BeginLoadGGPLBProc: if
		// step 2 (loadGGPCenterLB) fails, sdkProcess[1].NextWhenfail is 4, so callbackGGPLBFail
		// runs next.
		if(proStep>0)
		{
			if(lastProcRet)
			{
				proStep = sdkProcess[proStep-1].NextWhensuccess;
			}
			else
			{
				proStep = sdkProcess[proStep-1].NextWhenfail;
			}
		}
		else
		{
			// The first call after a Begin method starts at entry 1, whatever lastProcRet is.
			proStep = 1;
		}
		
		Debug.Log("step "+proStep+" for flow:"+GetStepName(sdkProcess[proStep-1].type));
		// Most cases issue a request and return, and the flow resumes when the matching OnMessage
		// handler calls back. Score submission and callback entries advance immediately through a
		// recursive call.
		switch(sdkProcess[proStep-1].type)
		{
		case SDKEventType.googleplusLogin://谷歌+
			GoogleLogin();
			break;
		case SDKEventType.loadGGPSelfLB://加载自己到全局排行
			LoadGGPSelfLB();
			break;
		case SDKEventType.updateGGPSelfLB://更新自己到全局排行
			UpdateGGPSelfLB();
			break;
		case SDKEventType.loadGGPCenterLB://加载指定排行榜
			LoadGGPLB(processData.index);
			break;
		case SDKEventType.sumbitScoreToGGP://提交分数
			googleUploadLB(processData.score,processData.index);
			// No reply is awaited for the Google score submission, so it always counts as a
			// success.
			DoNextSdkProc(true);
			break;
		case SDKEventType.showGGPLB://显示指定排行榜
			ShowGoogleLB(processData.index);
			break;
		case SDKEventType.matchOneOppent://对战随机玩家
			MatchOneOppentGGPLB(processData.index);
			break;
			
		case SDKEventType.faceBookLogin:
			FacebookLogin();
			break;
		case SDKEventType.refreshMyFBInfo:
			FBGetSelfInfo();
			break;
		case SDKEventType.refreshMyScore:
			FBGetSelfScore();
			break;
		case SDKEventType.achieveRankScore:
			FacebookGetRankScore();
			break;
		case SDKEventType.achieveRankUsrInfo:
			FacebookGetRankUsrInfo();
			break;
		case SDKEventType.sumbitScoreToFB:
			FacebookUpload(processData.score);
			break;
			
		case SDKEventType.callbackLogin:
		case SDKEventType.callbackFBRankSuc:
		case SDKEventType.callbackFBRankFail:
		case SDKEventType.callbackGGPLBSuc:
		case SDKEventType.callbackGGPLBFail:
		case SDKEventType.callBackMatchOppentSuc:
			ExecCallback();
			break;
			
		case SDKEventType.endSdkProc:
			EndProc();
			break;
		}
	}
	
	public void EndProc()
	{
		// Reached through an endSdkProc entry or directly from OnMessageLoadGGPOnePlayer when no
		// opponent is returned.
		Debug.Log("proc flow end");
		ResetSdkProc();
		// Going back to idle makes the OnMessage handlers reject further replies until the next
		// flow.
		status = SDKStatus.idle;
	}

	void ExecCallback()
	{
		// With no stored caller this returns without advancing, so status stays waiting until the
		// next Begin method resets the flow.
		if(sdkProcess[proStep-1].callbackClass == null)
		{
			return;
		}

		switch(sdkProcess[proStep-1].type)
		{
		case SDKEventType.callbackLogin:
			// The login callback is chosen by GameObject name: "STTUiController" goes to
			// GameStasticsUi and every other name to TopUiManager, so a caller of any other type
			// makes the cast throw InvalidCastException.
			if(sdkProcess[proStep-1].callbackClass.name == "STTUiController")
				((GameStasticsUi)sdkProcess[proStep-1].callbackClass).RefeshSelfWhenLoginSuc();
			else
				((TopUiManager)sdkProcess[proStep-1].callbackClass).RefeshSelfWhenLoginSuc();
			break;
		case SDKEventType.callbackFBRankSuc:
		case SDKEventType.callbackGGPLBSuc:
			((ChallengeRankingManager)sdkProcess[proStep-1].callbackClass).LoadSucCallback();
			break;
		case SDKEventType.callbackFBRankFail:
		case SDKEventType.callbackGGPLBFail:
			((ChallengeRankingManager)sdkProcess[proStep-1].callbackClass).LoadFailCallback();
			break;
		case SDKEventType.callBackMatchOppentSuc:
			((ClassicMatchUi)sdkProcess[proStep-1].callbackClass).MatchOppentSuccessCallback();
			break;
		}
		
		// Moves past the callback entry; its targets usually point to endSdkProc, which then runs
		// within this same call chain.
		DoNextSdkProc(true);
	}
	#endregion



	#region Social Util
	public System.Collections.ArrayList GetFacebookRankList()
	{
		return facebookRankList;
	}

	public List<GooglePlayScoreInfo> GetGGPLBList()
	{
		return GGPLBList;
	}
	public int GetSelfRank()
	{
		// Linear scan matching ids against selfGGPLB.id. It returns -1 when no entry matches, for
		// example when GGPLBList is empty.
		for(int i =0;i<GGPLBList.Count;i++)
		{
			if(GGPLBList[i].id == selfGGPLB.id)
			{
				return GGPLBList[i].rank;
			}
		}
		return -1;
	}
	public bool GetGoogleLoginStatus()
	{
		return isGoogleLogin;
	}
	public bool GetFacebookLoginStatus()
	{
	    return isFacebookLogin;
	}
	#endregion

	#region utiltity
	/// <summary>
	/// Every outgoing request in this class passes through here, and each one writes a log line
	/// naming the method.
	/// </summary>
	public void UnityCallAndroid(String method,params object[] args)
	{
		Debug.Log("CallAndroid:" + method+args);
	}

	//2表示短视频
	//1表示正式视频
	//0表示无可播放的视频
	public int CanShowVideo()
	{
		// Without the SDK the answer is 2. Otherwise the helper class is asked for a full video
		// first and a short one second, and 0 means neither is available.
		if(!GameConfig.isUseSDK)
		{
			return 2;
		}
		else
		{
			AndroidJavaClass jc = new AndroidJavaClass(ANDROID_CLASS);
		
			if(jc.CallStatic<Boolean>("canShowVideo"))
			{
				return 1;
			}
			if(jc.CallStatic<Boolean>("CanShowShortVideo"))
			{
				return 2;
			}
			return 0;
		}
	}
	#endregion
	
	#region Ad SDK

	public void ShowBanner(bool isShow)
	{
		// An isAdvOn value of 0 turns this method and the other display methods below into no-ops.
		// HideBanner does not check it, so banners can still be hidden while ads are off.
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		UnityCallAndroid("onAdControlEvent",0);
	}
	
    public void ShowBannerToTop(bool isTop)
    {
    	if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
    	if(GameConfig.isUseSDK)
    	{
	        // Code 2 is sent for the top position, code 1 otherwise.
	        if (isTop)
	        {
	            UnityCallAndroid("onAdControlEvent",2);
	        }
	        else
	        {
	        	UnityCallAndroid("onAdControlEvent",1);
	        }
    	}
    }

    public void HideBanner()
    {
    	// Hiding ignores the isAdvOn setting.
    	if(GameConfig.isUseSDK)
    	{
	    	UnityCallAndroid("onAdControlEvent",3);
	    }
    }

	public void ShowSplashInterstitial()
	{		
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onAdEvent",0);
		}
	}

	public void ShowPauseInterstitial()
	{
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		Debug.LogWarning("ShowPauseInterstitial");
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onAdEvent",2);
		}
	}
	public void GoogleLike()
	{
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onAdEvent",11);
		}
	}
	public void ShowPassInterstitial()
	{
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		Debug.LogWarning("ShowPassInterstitial");
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onAdEvent",3);
		}
	}

	public void ShowFailInterstitial()
	{
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		Debug.LogWarning("ShowFailInterstitial");
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onAdEvent",4);
		}
	}

	public void ShowNativeAds(int x,int y,int w,int h)
	{
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		if(GameConfig.isUseSDK)
		{
			// The rectangle follows event code 6. HideNativeAds sends code 7 with an all-zero
			// rectangle.
			UnityCallAndroid("onAdEvent",6,x,y,w,h);
		}
	}
	public void HideNativeAds()
	{
		if(GameDataManager.isAdvOn == 0)
		{
			return;
		}
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onAdEvent",7,0,0,0,0);
		}
	}
	public void ShowOffer()
	{
		UnityCallAndroid("showOffer");
	}
	/// <summary>
	/// 观看的类型  0:不可播放视频  1：正式视频  2：短视频
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="obj">Object.</param>
	/// <param name="videoType">Video type.</param>
	public void ShowVideo(SDKEventType eventType, UnityEngine.Object obj=null, int videoType = 0)
	{
		// videoType normally comes from CanShowVideo. A value of 0 returns before anything is
		// stored, so OnMessageVideoReward never runs for this request.
		if(videoType == 0)
		{
			return;
		}
		// Sets the shared static eventType; OnMessageVideoReward later uses it to choose the
		// reward callback.
		GameSDKManager.eventType = eventType;
		callbackClass=obj;
		if(GameConfig.isUseSDK)
		{
			Debug.Log("Call showVideo begin");
			UnityCallAndroid("onVideoAdsEvent", videoType);
			BeginWatchVideoEvent(eventType);
			Debug.Log("call showVideo end");

		}
		else
		{
			// Without the SDK the success path is driven by the test manager.
			SDKTestCaseManager.TestViewAdvSuccess();
		}
	}
	#endregion	

	#region Ad More
	public void ShowMore()
	{
		UnityCallAndroid("showMore");
	}
	#endregion

	#region ExitGame
	public void ExitGame()
	{
		UnityCallAndroid("onAdEvent", 5);
	}
	#endregion

	#region GooglePlus
	public void GoogleLogin()
	{
		// Set before the request so the reply can be checked against the current step.
		eventType = SDKEventType.googleplusLogin;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 10, String.Empty, 0);
		}
		else
		{
			SDKTestCaseManager.TestGGPLoginSuccess();
		}
	}
	public void QueryContry()
	{
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 10, String.Empty, 0);
		}
		else
		{
			SDKTestCaseManager.TestGGPLoginSuccess();
		}
	}
	public void GoogleLogout()
	{
		eventType = SDKEventType.googleplusLogOut;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 11, String.Empty, 0);
		}
	}
	public void GoogleShare()
	{
		UnityCallAndroid("googleShare");
	}
	/// <summary>
	/// 显示google play的指定排行榜
	/// </summary>
	/// <param name="index">0 ：经典模式  1：计时模式</param>
	public void ShowGoogleLB(int index = 0)
	{
		eventType = SDKEventType.showGGPLB;
		if(GameConfig.isUseSDK)
		{
			string lb = string.Empty;
			// Any index other than 0 selects the "timemode" board; the same mapping appears in
			// googleUploadLB, LoadGGPLB and MatchOneOppentGGPLB.
			if(index == 0)
			{
				lb = "classic";
			}
			else
			{
				lb = "timemode";
			}
			UnityCallAndroid("onPlayEvent", 12, lb, 0);
		}
	}
	/// <summary>
	/// 上报google排行
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="index">0 ：经典模式  1：计时模式</param>
	public void googleUploadLB(int data,int index)
	{
		eventType = SDKEventType.sumbitScoreToGGP;
		if(GameConfig.isUseSDK)
		{
			string lb = string.Empty;
			if(index == 0)
			{
				lb = "classic";
			}
			else
			{
				lb = "timemode";
			}
			UnityCallAndroid("onPlayEvent", 13, lb, data);
		}
	}
	
	public void LoadGGPSelfLB()
	{
		// Sets eventType, then requests this player's own leaderboard entry; without the SDK the
		// test manager supplies the result.
		eventType = SDKEventType.loadGGPSelfLB;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 15, string.Empty, 0);
		}
		else
		{
			SDKTestCaseManager.TestLoadGGPSelfLBSuccess();
		}
	}
	
	public void UpdateGGPSelfLB()
	{
		// Same kind of request as LoadGGPSelfLB with a different event code; the flow moves on
		// once a handler calls DoNextSdkProc.
		eventType = SDKEventType.updateGGPSelfLB;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 14, string.Empty, 0);
		}
		else
		{
			SDKTestCaseManager.TestUpdateGGPSelfLBSuccess();
		}
	}
	/// <summary>
	/// 加载google play全局排行
	/// </summary>
	/// <param name="idx">0 ：经典模式  1：计时模式</param>
	public void LoadGGPLB(int idx)
	{
		eventType = SDKEventType.loadGGPCenterLB;
		// The board name is computed before the SDK check but is only used on the SDK path.
		string lb = string.Empty;
		if(idx == 0)
		{
			lb = "classic";
		}
		else
		{
			lb = "timemode";
		}
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 16, lb, 0);
		}
		else
		{
			SDKTestCaseManager.TestLoadGGPLBSuccess();
		}
	}
	/// <summary>
	/// Google play 对战，匹配一个玩家
	/// </summary>
	/// <param name="idx">0 ：经典模式  1：计时模式</param>
	public void MatchOneOppentGGPLB(int idx)
	{
		// Sets eventType to matchOneOppent, which OnMessageLoadGGPOnePlayer requires before it
		// accepts a reply.
		eventType = SDKEventType.matchOneOppent;
		string lb = string.Empty;
		if(idx == 0)
		{
			lb = "classic";
		}
		else
		{
			lb = "timemode";
		}
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onPlayEvent", 17, lb, 0);
		}
		else
		{
			SDKTestCaseManager.TestLoadGGPOneSuccess();
		}
	}
	
	public void LoadChallenge()
	{
		// Sets status without queuing any flow entries.
		status = SDKStatus.waiting;
		UnityCallAndroid("googleScoreRankRequest");
	}
		
	public void OnMessageLoadSelfGGPLB(String str)
	{
		Debug.Log(str);
		
		// Expects {"data":{"user":{"id","name"},"headUri","score","rank"}}. Unlike most handlers
		// it does not check status or eventType, and it always advances on success.
		JSONNode rep = JSONNode.Parse(str);
		JSONNode data = rep["data"];
		selfGGPLB.id = data["user"]["id"];
		selfGGPLB.name = data["user"]["name"];
		selfGGPLB.headUri = data["headUri"];
		selfGGPLB.score = data["score"].AsInt;
		
		selfGGPLB.rank = data["rank"].AsInt;
		DoNextSdkProc(true);
	}
	
	public void OnMessageUpdateSelfGGPLB(String str)
	{
		Debug.Log(str);
		
		JSONNode rep = JSONNode.Parse(str);
		JSONNode data = rep["data"];

		// Same reply shape and handling as OnMessageLoadSelfGGPLB.
		selfGGPLB.id = data["user"]["id"];
		selfGGPLB.name = data["user"]["name"];
		selfGGPLB.headUri = data["headUri"];
		selfGGPLB.score = data["score"].AsInt;
		selfGGPLB.rank = data["rank"].AsInt;

		DoNextSdkProc(true);
	}

	/// <summary>
	/// 加载Google play 排行的回调
	/// </summary>
	/// <param name="str">数据结果</param>
	public void OnMessageLoadGGPLB(String str)
	{
		Debug.Log(str);
		// Only accepted while the flow is waiting on loadGGPCenterLB; any other reply is logged
		// and dropped.
		if(status != SDKStatus.waiting || eventType!=SDKEventType.loadGGPCenterLB)
		{
			Debug.Log("receive invalid message in OnMessageFacebookGetUserInfo!");
			return;
		}
		// "none" advances on the success path without clearing GGPLBList, so the previous entries
		// stay visible to the callback.
		if(str=="none")
		{
			Debug.Log("there is no data");
			DoNextSdkProc();
			return;
		}
		// Replaces the list with the data array in the order the reply gives it. Example: a
		// three-element array leaves exactly three entries.
		GGPLBList.Clear();
		JSONNode rep = JSONNode.Parse(str);
		JSONArray data = rep["data"].AsArray;
		for(int i=0;i< data.Count;i++)
		{
			GooglePlayScoreInfo one = new GooglePlayScoreInfo();
			one.id = data[i]["user"]["id"];
			one.name = data[i]["user"]["name"];
			one.headUri = data[i]["headUri"];
			one.score = data[i]["score"].AsInt;
			one.rank = data[i]["rank"].AsInt;
			GGPLBList.Add(one);
		}
		Debug.Log("parse json for OnMessageLoadGGPLB ok:");
		DoNextSdkProc(true);
	}
	/// <summary>
	/// 加载1个Google play 对手的回调
	/// </summary>
	/// <param name="str">数据结果</param>
	public void OnMessageLoadGGPOnePlayer(String str)
	{
		Debug.Log(str);
		// A rejected reply also clears isFindOpponent.
		if(status != SDKStatus.waiting || eventType!=SDKEventType.matchOneOppent)
		{
			Debug.Log("receive invalid message in OnMessageFacebookGetUserInfo!");
			isFindOpponent = false;
			return;
		}
		// An empty string or "{}" ends the flow directly, skipping callBackMatchOppentSuc, so the
		// match caller receives no callback.
		if(str==string.Empty||str=="{}")
		{
			Debug.Log("there is no data");
			EndProc();
			isFindOpponent = false;
			return;
		}
		// Opponents are stored in GGPLBList, replacing any leaderboard data loaded before.
		GGPLBList.Clear();
		JSONNode rep = JSONNode.Parse(str);
		JSONArray data = rep["data"].AsArray;
		for(int i=0;i< data.Count;i++)
		{
			GooglePlayScoreInfo one = new GooglePlayScoreInfo();
			one.id = data[i]["user"]["id"];
			one.name = data[i]["user"]["name"];
			one.headUri = data[i]["headUri"];
			one.score = data[i]["score"].AsInt;
			one.rank = data[i]["rank"].AsInt;
			GGPLBList.Add(one);
		}
		Debug.Log("parse json for OnMessageLoadGGPOnePlayer ok:");
		isFindOpponent = true;
		DoNextSdkProc(true);
	}
	#endregion
	
	#region Facebook
	public void FacebookLogin()
	{
		// The reply is accepted only while eventType is still faceBookLogin.
		eventType=SDKEventType.faceBookLogin;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("facebookLogin");
		}
		else
		{
			SDKTestCaseManager.TestFBLoginSuccess();
		}
	}
	
	public void FBGetSelfInfo()
	{
		// Reply is handled by OnMessageFBGetSelfInfo, which requires refreshMyFBInfo.
		eventType=SDKEventType.refreshMyFBInfo;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("facebookSelfInfo");
		}
		else
		{
			SDKTestCaseManager.TestFBGetSelfInfoSuccess();
		}
	}

	public void FBGetSelfScore()
	{
		// Reply goes to OnMessageFacebookGetScore, which parses it into selfInfo.score only for
		// this event type.
		eventType=SDKEventType.refreshMyScore;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("facebookGetScore");
		}
		else
		{
			SDKTestCaseManager.TestFBGetSelfScoreSuccess();
		}
	}
	
	public void FacebookShare()
	{
		UnityCallAndroid("facebookShare");
	}
	
	public void FacebookUpload(int data)
	{
		// Only the upload handler accepts a reply while this event type is set.
		eventType=SDKEventType.sumbitScoreToFB;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("facebookUpload", data);
		}
		else
		{
			SDKTestCaseManager.TestFBUpSocreSuccess();
		}
	}
	
	public void FacebookInvite()
	{
		UnityCallAndroid("facebookInvite");
	}
	
	public void FacebookGetFriendsScore()
	{
		// No test branch. Because the event type is not refreshMyScore, the reply is parsed into
		// facebookRankList.
		eventType=SDKEventType.achieveFriendRankScore;
		UnityCallAndroid("facebookGetScore");
	}
	
	public void FacebookGetRankScore()
	{
		// Reply is parsed by ParseFBUsrScore, which also sets the reply count the next step waits
		// for.
		eventType=SDKEventType.achieveRankScore;
		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("facebookGetScore");
		}
		else
		{
			SDKTestCaseManager.TestFBGetRankScoreSuccess();
		}
	}
	
	public void FacebookGetRankUsrInfo()
	{
		eventType=SDKEventType.achieveRankUsrInfo;
		int i=0;
		// With no friends the handler is called synchronously with "none", and the flow advances
		// at once.
		if(facebookRankList.Count==0)
		{
			OnMessageFacebookGetUserInfo("none");
			return;
		}
		// Sends one info request per friend. Replies are counted in OnMessageFacebookGetUserInfo
		// against collectCount, and without the SDK each friend's list index is passed to the test
		// manager.
		foreach(object obj in facebookRankList)
		{
			FacebookUserInfo one = (FacebookUserInfo)obj;
			if(GameConfig.isUseSDK)
			{
				FacebookGetUserInfo(one.id);
			}
			else
			{
				SDKTestCaseManager.TestFBGetRankUsrInfoSuccess(i);
				i++;
			}
		}
	}
	
	public void FacebookGetUserInfo(string id)
	{
		UnityCallAndroid("facebookGetUserInfo",id);
	}
	
	public void FacebookLike()
	{
		UnityCallAndroid("facebookLike");
	}
	#endregion
	
	#region callback
	public void OnMessageGoogleLogin(String str)
	{
		// Only the exact string "true" counts as a login; anything else sends the flow down its
		// failure target. This handler has no status or eventType guard.
		if(str=="true")
		{
			isGoogleLogin = true;
			Debug.Log("login google play successfully!");
		}
		else
		{
			isGoogleLogin = false;
			Debug.Log("login google play failed!");
		}
		DoNextSdkProc(isGoogleLogin);
	}
	public void OnMessageQueryContry(String str)
	{
		if(str!=string.Empty)
		{
			Debug.Log("login google play successfully!");
		}
		else
		{
			Debug.Log("login google play failed!");
		}
		// contryName is emptied whatever the reply is, and the flow advances using the stored
		// Google login flag rather than this reply.
		contryName = string.Empty;
		DoNextSdkProc(isGoogleLogin);
	}
	
	public void OnMessageFacebookLogin(String str)
	{
		// Drops replies unless a flow is waiting on the login step.
		if(status != SDKStatus.waiting || eventType!=SDKEventType.faceBookLogin)
		{
			Debug.Log("receive invalid message in OnMessageFacebookLogin!");
			return;
		}
		// Only the exact string "true" counts as success.
		if(str=="true")
		{
			isFacebookLogin = true;
		}
		else
		{
			isFacebookLogin = false;
		}
		DoNextSdkProc(isFacebookLogin);
	}	
	
	public void OnMessageFacebookUpload(String str)
	{
		// Drops replies unless a flow is waiting on the Facebook score upload.
		if(status != SDKStatus.waiting || eventType!=SDKEventType.sumbitScoreToFB)
		{
			Debug.Log("receive invalid message in OnMessageFacebookUpload!");
			return;
		}
		bool ret = false;
		if(str == "true")
		{
			ret = true;
			Debug.Log("sumbit score facebook successfully!");
		}
		else
		{
			Debug.Log("sumbit score facebook failed!");
		}
		DoNextSdkProc(ret);
	}
	
	public void OnMessageFBGetSelfInfo(String str)
	{
		Debug.Log(str);
		// Drops replies unless a flow is waiting on refreshMyFBInfo.
		if(status != SDKStatus.waiting || eventType!=SDKEventType.refreshMyFBInfo)
		{
			Debug.Log("receive invalid message in OnMessageFBGetSelfInfo!");
			return;
		}
		
		bool ret = false;
		// An empty reply counts as failure; otherwise the reply is parsed as an object with id,
		// name and picture.data.url.
		if(str!=string.Empty)
		{
			ret = true;
			ParseFBSelfInfo(str);
		}
		DoNextSdkProc(ret);
	}

	public void OnMessageOfferReward(String str)
	{
		int rewardValue = 0;
		int.TryParse(str, out rewardValue);
	}
	
	public void OnMessageVideoReward(string str)
	{
		string result  = "other"; 
		string errCode  = "error";
		
		// With no stored caller, only the tracking event is sent (in SDK builds) and no reward is
		// given.
		if(callbackClass==null)
		{
			if(GameConfig.isUseSDK)
			{
				result = GetViewVideoType(eventType);
				UmengTrack.Track(UmengTrack.TRACK_ID.WatchVedio,0,result,errCode);
			}
			return;
		}
		// "1" means the video was watched to the end; any other value takes the failure branch
		// below.
		if(str=="1")
		{
			errCode  = "finish";
			// Applied on every completed video before the per-event reward callback runs.
			GameDataManager.NewVideo();
			EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.viewVedio);
			if(eventType == SDKEventType.viewAdvForGold)
			{
				result = "AddGold";
				((MenuUiManager)callbackClass).AdvForGoldCallback();
			}
			else if(eventType == SDKEventType.viewAdvForReflushMissionPool)
			{
				result = "ReflushMissions";
				((MissionUIManager)callbackClass).ReflushMissionsCallback();
			}
			else if(eventType == SDKEventType.viewAdvForChallengeCD)
			{
				result = "ReflushMissions";
				((MissionUIManager)callbackClass).RefreshAfterUnlockCD();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleArchieve)
			{
				result = "DoubleAchieveAwards";
				((ViewAdvForDouble)callbackClass).ShowAward();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleChest)
			{
				result = "DoubleChestAwards";
				((ViewAdvForDouble)callbackClass).ShowAward();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleDaily)
			{
				result = "DoubleDailyAwards";
				((ViewAdvForDouble)callbackClass).ShowAward();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleSign)
			{
				result = "DoubleSignAwards";
				((ViewAdvForDouble)callbackClass).ShowAward();
			}
			else if(eventType == SDKEventType.viewAdvForTryEquip)
			{
				result = "TryEquip";
				// Here the receiver is chosen by GameObject name. A caller with a name not listed
				// gets no callback, although the result is still tracked.
				if(callbackClass.name == "palPushEquip")
				{
					((PushEquip)callbackClass).ViewVideoSuccessCallback();
				}
				else if(callbackClass.name == "EQSUiControl")
				{
					((EquipShopUiManager)callbackClass).ViewVideoSuccessCallback();
				}
				else if(callbackClass.name == "palPushTryEquip")
				{
					((TryEquipPush)callbackClass).ViewVideoSuccessCallback();
				}
				else if(callbackClass.name == "palFailedPusEquip(Clone)")
				{
					((FailedEquipPush)callbackClass).ViewVideoSuccessCallback();
				}
			}
			else if(eventType == SDKEventType.viewAdvForTryUnlockEquip)
			{
				result = "TryUnlockEquip";
				((GiveGiftBorder)callbackClass).TryUnlockEquipCallback();
			}
			else if(eventType == SDKEventType.viewAdvForDrawPrize)
			{
				result = "video_refreshchallenge";
				((GameUiManger)callbackClass).ViewAdvForExtralArrow();
			}
			else if(eventType == SDKEventType.viewAdvForMoreArrow)
			{
				result = "ForMoreArrow";
				((GameUiManger)callbackClass).ViewAdvForExtralArrow();
			}
			else if(eventType == SDKEventType.viewAdvForTrain)
			{
				result = "ForTrain";
				// Training rewards also pick their receiver by object name; any other name gets
				// nothing.
				if(callbackClass.name == "TRMPUiController")
				{
					((TranlevUiManager)callbackClass).ViewVedioForTrainSuccess();
				}
				else if(callbackClass.name == "TRFNUiManager")
				{
					((TrainFinishUi)callbackClass).ViewVedioForTrainSuccess();
				}
			}
			else if(eventType == SDKEventType.viewAdvForSkipMission)
			{
				result = "SkipMission";
				((MissionUIManager)callbackClass).ViewAdvForSkipMissionCallback();
			}
		}
		else
		{
			// Failure branch: the same events map to the failure callbacks and are tracked with
			// errCode "exit".
			errCode  = "exit";
			
			if(eventType == SDKEventType.viewAdvForGold)
			{
				result = "AddGold";
				((MenuUiManager)callbackClass).AdvForGoldFailedCallback();
			}
			else if(eventType == SDKEventType.viewAdvForReflushMissionPool)
			{
				result = "ReflushMissions";
				((MissionUIManager)callbackClass).ReflushMissionsFailedCallback();
			}
			else if(eventType == SDKEventType.viewAdvForChallengeCD)
			{
				result = "ReflushMissions";
				((MissionUIManager)callbackClass).RefreshChallengeFailedCallback();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleArchieve)
			{
				result = "DoubleAchieveAwards";
				((ViewAdvForDouble)callbackClass).ViewVideoForDoubleFailed();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleChest)
			{
				result = "DoubleChestAwards";
				((ViewAdvForDouble)callbackClass).ViewVideoForDoubleFailed();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleDaily)
			{
				result = "DoubleDailyAwards";
				((ViewAdvForDouble)callbackClass).ViewVideoForDoubleFailed();
			}
			else if(eventType == SDKEventType.viewAdvForDoubleSign)
			{
				result = "DoubleSignAwards";
				((ViewAdvForDouble)callbackClass).ViewVideoForDoubleFailed();
			}
			else if(eventType == SDKEventType.viewAdvForTryEquip)
			{
				result = "TryEquip";
				// Failure dispatch by name for the try-equip event.
				if(callbackClass.name == "EQSUiControl")
				{
					((EquipShopUiManager)callbackClass).ViewVideoFailedCallback();
				}
				else if(callbackClass.name == "palPushTryEquip")
				{
					((TryEquipPush)callbackClass).ViewVideoFailedCallback();
				}
				else if(callbackClass.name == "palFailedPusEquip(Clone)")
				{
					((FailedEquipPush)callbackClass).ViewVideoFailedCallback();
				}
			}
			else if(eventType == SDKEventType.viewAdvForTryUnlockEquip)
			{
				result = "TryUnlockEquip";
				((GiveGiftBorder)callbackClass).ViewVideoFailedCallback();
			}
			else if(eventType == SDKEventType.viewAdvForMoreArrow)
			{
				result = "ForMoreArrow";
				((GameUiManger)callbackClass).ViewAdvForExtralArrowFailed();
			}
			else if(eventType == SDKEventType.viewAdvForDrawPrize)
			{
				result = "video_refreshchallenge";
				((GameUiManger)callbackClass).ViewAdvForExtralArrowFailed();
			}
			else if(eventType == SDKEventType.viewAdvForTrain)
			{
				result = "ForTrain";
				if(callbackClass.name == "TRMPUiController")
				{
					((TranlevUiManager)callbackClass).ViewVedioForTrainFailed();
				}
				else if(callbackClass.name == "TRFNUiManager")
				{
					((TrainFinishUi)callbackClass).ViewVedioForTrainFailed();
				}
			}
			else if(eventType == SDKEventType.viewAdvForSkipMission)
			{
				result = "SkipMission";
				((MissionUIManager)callbackClass).SkipMissionFailedCallback();
			}
		}
		// result and errCode have been set by whichever branch ran above; an event not listed is
		// tracked as "other".
		if(GameConfig.isUseSDK)
		{
			UmengTrack.Track(UmengTrack.TRACK_ID.WatchVedio,0,result,errCode);
		}
	}
	
	public void BeginWatchVideoEvent(SDKEventType type)
	{
		// Computes the label from the shared eventType.
		string str = GetViewVideoType(type);
	}
	
	string GetViewVideoType(SDKEventType type)
	{
		// The label comes from the static eventType, not from the type argument. Both
		// viewAdvForReflushMissionPool and viewAdvForChallengeCD map to "ReflushMissions".
		if(eventType == SDKEventType.viewAdvForGold)
		{
			return "AddGold";
		}
		else if(eventType == SDKEventType.viewAdvForReflushMissionPool)
		{
			return "ReflushMissions";
		}
		else if(eventType == SDKEventType.viewAdvForChallengeCD)
		{
			return "ReflushMissions";
		}
		else if(eventType == SDKEventType.viewAdvForDoubleArchieve)
		{
			return "DoubleAchieveAwards";
		}
		else if(eventType == SDKEventType.viewAdvForDoubleChest)
		{
			return "DoubleChestAwards";
		}
		else if(eventType == SDKEventType.viewAdvForDoubleDaily)
		{
			return "DoubleDailyAwards";
		}
		else if(eventType == SDKEventType.viewAdvForDoubleSign)
		{
			return "DoubleSignAwards";
		}
		else if(eventType == SDKEventType.viewAdvForDrawPrize)
		{
			return "video_refreshchallenge";
		}
		else if(eventType == SDKEventType.viewAdvForTryEquip)
		{
			return "TryEquip";
		}
		else if(eventType == SDKEventType.viewAdvForTryUnlockEquip)
		{
			return "TryUnlockEquip";
		}
		else if(eventType == SDKEventType.viewAdvForMoreArrow)
		{
			return "ForMoreArrow";
		}
		else if(eventType == SDKEventType.viewAdvForTrain)
		{
			return "ForTrain";
		}
		else if(eventType == SDKEventType.viewAdvForSkipMission)
		{
			return "SkipMission";
		}
		else 
		{
			return "other";
		}
	}
	
	public void OnMessageFacebookGetScore(String str)
	{
		Debug.Log(str);
		// Accepts a reply only while waiting on one of the three score events.
		if(status != SDKStatus.waiting ||
			(eventType!=SDKEventType.refreshMyScore&&eventType!=SDKEventType.achieveRankScore && eventType!=SDKEventType.achieveFriendRankScore))
		{
			Debug.Log("receive invalid message in OnMessageFacebookGetScore!");
			return;
		}
		
		bool ret = false;
		// An empty reply counts as failure. For refreshMyScore only the player's own score is
		// updated; the other two events rebuild facebookRankList.
		if(str!=string.Empty)
		{
			ret = true;
			if(eventType == SDKEventType.refreshMyScore)
			{
				ParseFBSelfScore(str);
			}
			else
			{
				ParseFBUsrScore(str);
			}
		}
		
		DoNextSdkProc(ret);
	}
	
	void ParseFBSelfScore(String str)
	{
		List<FacebookUserInfo> tmpList = new List<FacebookUserInfo>();
		
		JSONNode rep = JSONNode.Parse(str);
		// Expects a "data" array of {user:{id,name},score}.
		JSONArray scs = rep["data"].AsArray;
		
		for(int i=0;i<scs.Count;i++)
		{
			FacebookUserInfo one = new FacebookUserInfo();
			one.id = rep["data"][i]["user"]["id"];
			one.name = rep["data"][i]["user"]["name"];
			one.score = rep["data"][i]["score"].AsInt;
			tmpList.Add(one);
		}
		
		// Copies the score of the entry whose id equals selfInfo.id. If several entries match, the
		// last one wins, and with no match the 0 set by ParseFBSelfInfo stays.
		foreach(FacebookUserInfo one in tmpList)
		{
			if(one.id == selfInfo.id)
			{
				selfInfo.score = one.score;
			}
		}
		
		tmpList.Clear();
	}
	
	void ParseFBUsrScore(String str)
	{
		// The friend list is rebuilt from the reply each time, never merged.
		facebookRankList.Clear();
		
		JSONNode rep = JSONNode.Parse(str);
		JSONNode data = rep["data"];
		for(int i=0;i<data.Count;i++)
		{
			FacebookUserInfo one = new FacebookUserInfo();
			one.id = data[i]["user"]["id"];
			one.name = data[i]["user"]["name"];
			one.score = data[i]["score"].AsInt;
			facebookRankList.Add(one);
		}
		// Sets the number of picture replies expected. Example: three friends give collectCount 3
		// and curCollectCount 0, so the info step waits for three replies.
		processData.collectCount=facebookRankList.Count;
		processData.curCollectCount=0;
	}
	
	public void OnMessageFacebookGetUserInfo(String str)
	{
		Debug.Log(str);
		// Drops replies unless a flow is waiting on achieveRankUsrInfo.
		if(status != SDKStatus.waiting || eventType!=SDKEventType.achieveRankUsrInfo)
		{
			Debug.Log("receive invalid message in OnMessageFacebookGetUserInfo!");
			return;
		}
		
		// "none" is sent by FacebookGetRankUsrInfo when there are no friends and advances at once.
		if(str=="none")
		{
			DoNextSdkProc(true);
			return;
		}
		
		ParseOneFBUsrInfo(str);
		
		// Each accepted reply counts, even when its id matches no friend. Example: with
		// collectCount 3 the third reply advances the flow, and because the test is equality a
		// fourth reply never advances it. Missing replies leave the advance to the timeout in
		// Update.
		processData.curCollectCount++;
		if(processData.curCollectCount==processData.collectCount)
		{
			DoNextSdkProc(true);
		}
	}
		
	void ParseFBSelfInfo(String str)
	{
		JSONNode rep = JSONNode.Parse(str);
		
		// Fills selfInfo from the top-level id, name and picture url.
		selfInfo.id = rep["id"];
		selfInfo.name = rep["name"];
		selfInfo.imageSource = rep["picture"]["data"]["url"];
		// Score is reset here, and the refreshMyScore step fills it in afterwards.
		selfInfo.score = 0;
	}
	
	void ParseOneFBUsrInfo(String str)
	{
		JSONNode rep = JSONNode.Parse(str);

		string id = rep["id"];
		string url = rep["picture"]["data"]["url"];
		
		// Only the first friend whose id matches receives the url; an unknown id changes nothing.
		foreach(object obj in facebookRankList)
		{
			FacebookUserInfo one = (FacebookUserInfo)obj;
			if(id==one.id)
			{
				one.imageSource = url;
				break;
			}
		}
	}
	#endregion

	#region IAP
	public void InitIAP()
	{
		UnityCallAndroid("InitBillData");
	}
	
	public void RequestProducts(UnityEngine.Object obj=null,int eid=1,int product=-1,int val=0)
	{			
		// Request payload is a three-element JSON array of strings: eid, an empty product field,
		// and val.
		JSONArray array=new JSONArray();
		array[0]=string.Empty+eid;
		if(product<0){
			array[1]=string.Empty;
		}else{
			array[1]=string.Empty;
		}
		array[2]=string.Empty+val;
		
		// Overwrites the caller of any earlier video or purchase request.
		callbackClass=obj;

		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onIAPEvent",array.ToString());
		}
		else
		{
			// Without the SDK, a catalogue is built from RechargeDataManager and keyed by
			// productid. Each product's price gets the "t$" prefix, and the result is passed
			// synchronously to OnMessageProducts.
			JSONClass messageClass = new JSONClass();
			List<RechargeData> rechargeList = RechargeDataManager.GetRechargeDataList();
			int count = rechargeList.Count;
			for (int j = 0; j < count; j++)
			{
				JSONClass priductClass = new JSONClass();
				RechargeData rechargeData = RechargeDataManager.GetRechargeData(j);
				priductClass["productID"] = rechargeData.productid;
				priductClass["price"] = "t$" + rechargeData.rmb ;
				priductClass["title"] = String.Empty;

				messageClass[rechargeData.productid] = priductClass;
			}
			OnMessageProducts (messageClass.ToString ());
		}
	}
	
	public void OnMessageProducts(String products)
	{
		// With no stored caller the product data is ignored entirely.
		if(callbackClass!=null)
		{
			
			// Product data reaches RechargeDataManager before the TopUi caller is notified, so the
			// caller can read the updated products.
			RechargeDataManager.ProductsCallback(products);
			
            if(callbackClass.name == "TopUi")
            {
                ((TopUiManager)callbackClass).LoadIapProductsCallback();
            }
		}
	}
	
	private IEnumerator TestResponseProDductsDelay(float delay,String products)
	{
		// Waits delay seconds, then handles products the way OnMessageProducts does, but without
		// checking callbackClass for null.
		yield return new WaitForSeconds(delay);
		
		RechargeDataManager.ProductsCallback(products);
		
        if(callbackClass.name == "TopUi")
        {
            ((TopUiManager)callbackClass).LoadIapProductsCallback();
        }
	}
	
	//purchase quetst
	/// <summary>
	/// eid= 1 for common
	/// eid=2 for gift
	/// </summary>
	/// <param name="iapStr">Iap_str.</param>
	public void DoBilling(String iapStr,UnityEngine.Object obj=null, int eid=2,int val=0)
	{
		// Purchase payload is [eid, iapStr, val] as strings, for example ["2", productString, "0"]
		// with the defaults.
		JSONArray array=new JSONArray();
		array[0]=string.Empty+eid;
		array[1]=iapStr;
		array[2]=string.Empty+val;
		Debug.Log(array.ToString());
		
		callbackClass=obj;

		if(GameConfig.isUseSDK)
		{
			UnityCallAndroid("onIAPEvent",array.ToString());

		}
		else
		{

			// Without the SDK every purchase succeeds immediately.
			OnMessageBilling("1");
		
		}
		
	}
	
	public void OnMessageBilling(string msg)
	{
		bool ret = false;
		// Only "1" counts as a successful purchase.
		if(msg=="1")
		{
			ret = true;
		}
		if(callbackClass==null)
		{
			return ;
		}
		// The shop caller is found by GameObject name; a RechargetGiftUi is found by type. Any
		// other caller gets no result.
		if(callbackClass.name == "DiamondShopUiController")
		{
			((DiamondShopUi)callbackClass).BuyCallback(ret);
		}
		else if(callbackClass.name == "CoinShopUiController")
		{
			((CoinsShopUi)callbackClass).BuyCallback(ret);
		}
		else if(callbackClass is RechargetGiftUi)
		{
			((RechargetGiftUi)callbackClass).BuyCallback(ret);
		}
	}

	public void OnMessageDiamondBilling(string msg)
	{	
		bool ret = false;
		// Unlike OnMessageBilling, the stored caller is cast to DiamondShopUi without a null or
		// name check.
		if(msg=="1")
		{
			ret = true;
		}
		((DiamondShopUi)callbackClass).BuyCallback(ret);
	}

	#endregion
	#region jni
	public AndroidJavaClass CtoJavaString(string str)
	{
		AndroidJavaClass jstr = new AndroidJavaClass("java.util.String");
		jstr.Call("=",str);
		return jstr;
	}
	#endregion
}
