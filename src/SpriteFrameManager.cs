/*
 * Holds sprite lists loaded once from numbered Resources paths, plus one shared batch of
 * SpriteAnimation objects that are played, stopped, paused and resumed together. The batch is
 * either handed in as a whole list or rebuilt with ResetBatch and BatchAdd. Each batch call walks
 * the list in order and drops entries whose objects were destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SpriteFrameManager  {


    public static List<Sprite> advSpriteFrame;

    public static List<Sprite> missionTargetFrame;

    public static List<Sprite> LoadingFrame;

    public static void PreLoadSpriteFrames()
    {
       // Frame names run from 1 up to the given count, e.g. name1 to name19 for the first list;
       // absent sprites are skipped.
       advSpriteFrame=InitSpriteFrame(UIBaseManager.GetUiSpritePath("effect/AdvEffect/"), "zhujiemianshaoguang_", 19);
      missionTargetFrame=InitSpriteFrame(UIBaseManager.GetUiSpritePath("effect/missioneffect/"), "guogaunmubiao_", 10);

    }

    public static List<Sprite> InitSpriteFrame(string path, string name, int count)
    {
        List<Sprite> spriteFrame = new List<Sprite>();

        for (int i = 0; i < count; i++)
        {
            string fn = path + name + (i + 1);

            Sprite image = Resources.Load(fn, typeof(Sprite)) as Sprite;
            if (image != null)
            {
                spriteFrame.Add(image);
            }
        }
        return spriteFrame;
    }

    private static List<SpriteAnimation> batchSpriteFrame;
    public static void SetSpriteFrameBatch(List<SpriteAnimation> spriteAnimations)
    {
        // The previously held list is let go rather than cleared, so the caller's list stays intact.
        batchSpriteFrame = spriteAnimations;
    }

    public static void ResetBatch()
    {
        if (batchSpriteFrame != null)
        {
            batchSpriteFrame.Clear();
        }
        else
        {
            batchSpriteFrame = new List<SpriteAnimation>();
        }
    }

    public static void BatchAdd(SpriteAnimation spriteAnimation)
    {
        // ResetBatch or SetSpriteFrameBatch must have run first, since the batch list starts out
        // null.
        batchSpriteFrame.Add(spriteAnimation);
    }

    private static bool CheckIsItemValid(int index)
    {
        // Unity's overloaded == makes destroyed components compare equal to null, so destroyed
        // entries count as invalid too.
        if (batchSpriteFrame[index] == null)
        {
            return false;
        }

        return true;
    }
    public static void BatchPlay()
    {
        if (batchSpriteFrame == null) return;

        // count advances only past a valid entry, and RemoveAt shifts the next item into the same
        // index. Example: A, destroyed, B plays A, removes the middle entry, then plays B.
        for(int i = 0, count = 0; count < batchSpriteFrame.Count; i++)
        {
            if (CheckIsItemValid(count))
            {
                batchSpriteFrame[count].play();
                count++;
            }
            else
            {
                batchSpriteFrame.RemoveAt(count);
                
            }
        }
    }

    public static void BatchStop()
    {
        if (batchSpriteFrame == null) return;
        // This is the same walk as BatchPlay, but it calls stop, which also hides each object and
        // cancels its pending replay.
        for (int i = 0, count = 0; count < batchSpriteFrame.Count; i++)
        {
            if (CheckIsItemValid(count))
            {
                batchSpriteFrame[count].stop();
                count++;
            }
            else
            {
                batchSpriteFrame.RemoveAt(count);

            }
        }
    }

    public static void BatchPause()
    {
        if (batchSpriteFrame == null) return;
        for (int i = 0, count = 0; count < batchSpriteFrame.Count; i++)
        {
            if (CheckIsItemValid(count))
            {
                batchSpriteFrame[count].pause();
                count++;
            }
            else
            {
                batchSpriteFrame.RemoveAt(count);

            }
        }
    }

    public static void BatchResume()
    {
        if (batchSpriteFrame == null) return;

        for (int i = 0, count = 0; count < batchSpriteFrame.Count; i++)
        {
            if (CheckIsItemValid(count))
            {
                batchSpriteFrame[count].resume();
                count++;
            }
            else
            {
                batchSpriteFrame.RemoveAt(count);
            }
        }
    }
}
