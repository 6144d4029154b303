/*
 * Drives GameSDKManager's message handlers with fixed results for Facebook, Google Play Games and
 * video ads, so those code paths run without a plugin answering. Each test builds the raw string a
 * plugin would send and passes it straight to the matching OnMessage handler on
 * GameSDKManager.s_instance. The tests keep no state of their own and can run in any order, but
 * s_instance must already be set, or the call throws a null reference exception. Payloads are
 * either bare flags such as "true", "1" or "0", or JSON text in the shape the handlers parse.
 */
using UnityEngine;

/// <summary>
/// Plain holder of a score, a user id, an index and two collect counters; usrId starts as an empty
/// string rather than null.
/// </summary>
public class SDKProcessData
{
    public int score;
    public string usrId = string.Empty;
    public int index;
    public int curCollectCount;
    public int collectCount;
}

public class SDKTestCaseManager
{
    #region Facebook sdk test case
    /// <summary>
    /// 测试成功的登陆（Test success login）
    /// </summary>
    public static void TestFBLoginSuccess()
    {
        // The login handler gets the same plain string the native side sends: "true" here, and
        // "fail" in the failed case below.
        string result = "true";
        GameSDKManager.s_instance.OnMessageFacebookLogin(result);
    }
    /// <summary>
    /// 测试失败的登陆（Test failed login）
    /// </summary>
    public static void TestFBLoginFailed()
    {
        string result = "fail";
        GameSDKManager.s_instance.OnMessageFacebookLogin(result);
    }
    /// <summary>
    /// 获取自己信息(Get self info)
    /// </summary>
    public static void TestFBGetSelfInfoSuccess()
    {
        // JSON object with id, name and a nested picture.data.url, the profile shape that the self
        // info handler is given.
        string data = "{\"id\": \"100000000000007\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        GameSDKManager.s_instance.OnMessageFBGetSelfInfo(data);
    }
    /// <summary>
    /// 获取自己成绩(Get self score)
    /// </summary>
    public static void TestFBGetSelfScoreSuccess()
    {
        // A one-element data array of score plus user name and id; the full ranking below goes to
        // the same handler, so self score and leaderboard share one payload shape.
        string data = "{\"data\": [{\"score\": 100,\"user\": {\"name\": \"Test User A\",\"id\": \"100000000000007\"}}]}";
        GameSDKManager.s_instance.OnMessageFacebookGetScore(data);
    }
    /// <summary>
    /// 上传成绩成功（Up load score success）
    /// </summary>
    public static void TestFBUpSocreSuccess()
    {
        // The upload result is the bare string "true", not JSON.
        string data = "true";
        GameSDKManager.s_instance.OnMessageFacebookUpload(data);
    }
    /// <summary>
    /// 获取排行榜信息（Get rank score info）
    /// </summary>
    public static void TestFBGetRankScoreSuccess()
    {
        // Seven entries in falling score order, 100 down to 80, with ids counting down; they are
        // the same ids TestFBGetRankUsrInfoSuccess sends for index 0 to 5 and for any other index,
        // so the two tests can be combined.
        string data = "{\"data\": [{\"score\": 100,\"user\": {\"name\": \"Test User A\",\"id\": \"100000000000007\"}}, {\"score\": 95,\"user\": {\"name\": \"Test User B\",\"id\": \"100000000000006\"}}, {\"score\": 92,\"user\": {\"name\": \"Test User C\",\"id\": \"100000000000005\"}}, {\"score\": 85,\"user\": {\"name\": \"Test User D\",\"id\": \"100000000000004\"}}, {\"score\": 83,\"user\": {\"name\": \"Test User E\",\"id\": \"100000000000003\"}}, {\"score\": 81,\"user\": {\"name\": \"Test User F\",\"id\": \"100000000000002\"}}, {\"score\": 80,\"user\": {\"name\": \"Test User G\",\"id\": \"100000000000001\"}}]}";
        GameSDKManager.s_instance.OnMessageFacebookGetScore(data);
    }
    /// <summary>
    /// 测试排行榜为空（Test rank score list is null）
    /// </summary>
    public static void TestFBGetNoneRankScoreSuccess()
    {
        // An empty data array runs the no-ranking path of the same handler.
        string data = "{\"data\": []}";
        GameSDKManager.s_instance.OnMessageFacebookGetScore(data);
    }

    /// <summary>
    /// 获取排行榜玩家使用人信息(Get rank player useing person info)
    /// </summary>
    public static void TestFBGetRankUsrInfoSuccess(int index)
    {
        // Index picks which ranked user's profile is sent: 0 to 5 give distinct ids, and any other
        // value, including negative numbers or 6 and up, falls to the last branch; for example,
        // index 3 yields the id of the fourth ranking entry.
        string data = string.Empty;
        if (index == 0)
        {
            data = "{\"id\": \"100000000000007\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        else if (index == 1)
        {
            data = "{\"id\": \"100000000000006\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        else if (index == 2)
        {
            data = "{\"id\": \"100000000000005\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        else if (index == 3)
        {
            data = "{\"id\": \"100000000000004\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        else if (index == 4)
        {
            data = "{\"id\": \"100000000000003\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        else if (index == 5)
        {
            data = "{\"id\": \"100000000000002\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        else
        {
            data = "{\"id\": \"100000000000001\",\"name\": \"Test User A\",\"picture\": {\"data\": {\"url\": \"https://images.example/avatar/test_user.jpg\"}}}";
        }
        // Only one profile is sent per call, so filling every ranking row takes one call per
        // index.
        GameSDKManager.s_instance.OnMessageFacebookGetUserInfo(data);
    }
    #endregion

    #region Google play game sdk test case
    /// <summary>
    /// 测试登陆成功(Test login success)
    /// </summary>
    public static void TestGGPLoginSuccess()
    {
        // As with Facebook, success is the plain string "true" and failure is "fail".
        string result = "true";
        GameSDKManager.s_instance.OnMessageGoogleLogin(result);
    }
    /// <summary>
    /// 测试登陆失败(Test login failed)
    /// </summary>
    public static void TestGGPLoginFailed()
    {
        string result = "fail";
        GameSDKManager.s_instance.OnMessageGoogleLogin(result);
    }
    /// <summary>
    /// 测试获取自己排行榜(Test load self rank list)
    /// </summary>
    public static void TestLoadGGPSelfLBSuccess()
    {
        // Google entries add headUri and rank next to score and user, and here data is a single
        // object rather than an array.
        string data = "{\"data\":{\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":11,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"SampleGamer001\"},\"rank\":20}}";
        GameSDKManager.s_instance.OnMessageLoadSelfGGPLB(data);
    }
    /// <summary>
    /// 测试更新自己分数(Test update self score)
    /// </summary>
    public static void TestUpdateGGPSelfLBSuccess()
    {
        // Only the rank differs from the load case, 5 instead of 20, so any change seen after the
        // update comes from the rank.
        string data = "{\"data\":{\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":11,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"SampleGamer001\"},\"rank\":5}}";
        GameSDKManager.s_instance.OnMessageUpdateSelfGGPLB(data);
    }
    /// <summary>
    /// 提交分数成功Submmit score success
    /// </summary>
    public static void TestSumbitScoreGGPSuccessSuccess()
    {
        string data = "true";
        GameSDKManager.s_instance.OnMessageGoogleLogin(data);
    }
    /// <summary>
    /// 测试获取排行榜（今天和本周）(Test load leader board (Today and this week))
    /// </summary>
    public static void TestLoadGGPLBSuccess()
    {
        // Six entries with ranks 1 to 6 and falling scores; several entries share one user id, so
        // the payload does not keep ids unique.
        string data = "{\"data\":[{\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":100,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"Test User H\"},\"rank\":1},{\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":95,\"user\":{\"id\":\"g10000000000000000002\",\"name\":\"SampleGamer001\"},\"rank\":2},{\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":93,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"Test User I\"},\"rank\":3}, {\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":80,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"Test User J\"},\"rank\":4}, {\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":70,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"Test User K\"},\"rank\":5}, {\"headUri\":\"http://images.example/avatar/gamer_1.png\",\"score\":66,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"Test User L\"},\"rank\":6}]}";
        GameSDKManager.s_instance.OnMessageLoadGGPLB(data);
    }
    /// <summary>
    /// 获取本周和今天的排行榜为空(Test Today Or This Week loadboard is nothing)
    /// </summary>
    public static void TestLoadGGPLBNoneSuccess()
    {
        // An empty Google leaderboard is the plain word "none", not an empty data array as in the
        // Facebook case.
        string data = "none";
        GameSDKManager.s_instance.OnMessageLoadGGPLB(data);
    }
    /// <summary>
    /// 测试加载所有时间排行榜中的一个玩家数据(Test load all time rank item data)
    /// </summary>
    public static void TestLoadGGPOneSuccess()
    {
        // The all-time lookup still wraps its single player in a data array.
        string data = "{ \"data\":[{\"headUri\":\"http://images.example/avatar/gamer_2.png\",\"score\":77,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"SampleGam\"},\"rank\":1}]}";
        GameSDKManager.s_instance.OnMessageLoadGGPOnePlayer(data);
    }
    /// <summary>
    /// 测试加载所有时间排行榜中的一个玩家数据为空(Test load all time rank item data is null)
    /// </summary>
    public static void TestLoadGGPOneNoneSuccess()
    {
        // An empty string, not "none" or an empty array, marks a missing all-time entry.
        string data = string.Empty;
        GameSDKManager.s_instance.OnMessageLoadGGPOnePlayer(data);
    }
    #endregion

    #region Ad sdk test case
    /// <summary>
    /// 测试广告获取成功(Test video advertise view success)
    /// </summary>
    public static void TestViewAdvSuccess()
    {
        // The reward result is "1" for a watched video and "0" for a failure, both sent as
        // strings.
        string data = "1";
        GameSDKManager.s_instance.OnMessageVideoReward(data);
    }
    /// <summary>
    /// 测试广告获取失败(Test video advertise view failed)
    /// </summary>
    public static void TestViewAdvFailed()
    {
        string data = "0";
        GameSDKManager.s_instance.OnMessageVideoReward(data);
    }

    /// <summary>
    /// 测试查询国家
    /// </summary>
    public static void TestQueryContrySuccess()
    {

    }
    #endregion
}
