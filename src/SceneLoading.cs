/*
 * Loading scene run by LoadingManager: Start begins loading, every frame calls LoadingUpdate, and
 * PreLoadLodingRes builds the 47-frame loading_ sprite sequence and plays it on the imgLoading
 * child.
 */
using UnityEngine;

public class SceneLoading : LoadingManager
{
    void Start()
    {
        StartProc();
    }
    // Update is called once per frame
    void Update()
    {
        LoadingUpdate();
    }

    protected override void PreLoadLodingRes()
    {
        SpriteFrameManager.LoadingFrame = SpriteFrameManager.InitSpriteFrame(UIBaseManager.GetUiSpritePath("effect/loading/"), "loading_", 47);
        var ani = transform.Find("imgLoading").GetComponent<SpriteAnimation>();
        ani.InitSpriteFrame(SpriteFrameManager.LoadingFrame, true, 20);
        ani.play();
    }

    protected override void ShowLoading()
    {
    }
}
