/*
 * Plays a list of sprites on this object's Image at a fixed frame rate. It can play once, loop, or
 * loop with a hidden pause between runs. Frames come either from numbered Resources paths or from
 * a supplied list. Update advances only while isPlaying is set, and play, stop, pause and resume
 * toggle that flag.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{
    private Image imgSource;
    private List<Sprite> spriteFrame;
    private GameObject obj;
    private int curFrame = 0;

    private float delta = 0;
    private int countFrame = 0;

    private float fps = 20;
    private float interval = 0;
    private bool isPlaying;
    private bool isLoop;

    public void InitSpriteFrame(string path, string name, int count, bool loop = true, int setfps = 20)
    {
        delta = 0;
        countFrame = 0;
        curFrame = 0;
        imgSource = GetComponent<Image>();
        obj = this.gameObject;
        fps = setfps;
        isLoop = loop;
        spriteFrame = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            // Names are 1-based, so count 3 loads name1 to name3; missing sprites are skipped, so
            // the list can hold fewer than count entries.
            string fn = path +name + (i + 1);

            Sprite image = Resources.Load(fn, typeof(Sprite)) as Sprite;
            if (image != null)
            {
                spriteFrame.Add(image);
            }
        }
    }

    public void InitSpriteFrame(List<Sprite> spriteFrames,bool loop=true,int setfps=20,float intrvl=0.0f)
    {
        imgSource = GetComponent<Image>();
        obj = this.gameObject;
        fps = setfps;
        isLoop = loop;
        interval = intrvl;
        // The list is kept by reference, so several animations can share one preloaded list.
        spriteFrame=spriteFrames;
    }


    void Update()
    {
        if (!isPlaying) return;

        delta += Time.deltaTime;
        // At 20 fps a frame lasts 0.05s; resetting delta to 0 drops any overshoot, so frames step
        // at least 1/fps apart.
        if (delta > 1.0f / fps)
        {
            delta = 0;
            countFrame++;
            if (countFrame >= spriteFrame.Count)
            {
                if (!isLoop)
                {
                    isPlaying = false;
                    return;
                }
                // With an interval, the run ends with the object hidden, and play is invoked after
                // interval seconds to start the next run from frame 0.
                if (interval > 0)
                {
                    stop();
                    Invoke("play", interval);
                    return;
                }
            }
            // Example: with 10 frames, countFrame 13 shows frame 3. The list must be non-empty
            // when this line runs.
            curFrame = countFrame % spriteFrame.Count;
        }
        SetSprite(curFrame);
    }

    public int GetFrameCount()
    {
        return curFrame;
    }

    private void SetSprite(int index)
    {
        imgSource.sprite = spriteFrame[index];
    }

    public void play()
    {
        gameObject.SetActive(true);
        isPlaying = true;
        curFrame = 0;
        countFrame = 0;
    }

    public void stop()
    {
        isPlaying = false;
        curFrame = 0;
        countFrame = 0;
        CancelInvoke("play");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same as stop, but it leaves any pending Invoke of play in place, so a scheduled replay still
    /// fires.
    /// </summary>
    public void stopForNextLoop()
    {
        isPlaying = false;
        curFrame = 0;
        countFrame = 0;
        gameObject.SetActive(false);
    }


    public void pause()
    {
        isPlaying = false;
    }

    public void resume()
    {
        isPlaying = true;
    }
}
