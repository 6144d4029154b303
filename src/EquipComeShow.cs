/*
 * Plays a timed camera showcase for one piece of equipment. StartShow picks a container under the
 * show camera by equipment type, places or reuses the model, and sets the state to appear; from
 * then on Update runs a state machine. The appear phase runs once for appearTime seconds, then the
 * show alternates between a loopGoTime phase and a loopBackTime phase until StopShow sets over.
 * All phases share lastTime: each phase clamps it to its own duration so the last frame lands
 * exactly on the end pose, then resets it to zero on the change of phase. The type handlers move
 * and turn the model and zoom the camera's field of view between 45 and narrower values.
 */
using UnityEngine;

//装备来的时候
public class EquipComeShow : MonoBehaviour {
    public Camera showCamera; //装备显示相机

    private GameObject equip; //装备游戏物体
    private EquipShowStatus status = EquipShowStatus.over; //当前状态
    private EquipData equipData;

    private GameObject erulerObj;

    /// <summary>
    /// The object the animations move and turn. For arrow, bow and gear it is the model itself; for
    /// sight it is the container's TransformObj pivot, with the model parented under it.
    /// </summary>
    private GameObject transformObj; //旋转的物体
    /// <summary>
    /// Overwritten per type in CreateEquip: 2.0 s for arrow, 0.8 s for sight, and 0.5 s for bow and
    /// gear.
    /// </summary>
    private float appearTime=2.0f; //出现的时间
    private float loopGoTime=5.0f;//循环时间
    private float loopBackTime = 0.8f; //循环时间
    /// <summary>
    /// Seconds elapsed in the current phase.
    /// </summary>
    private float lastTime = 0.0f;
    private bool isAdjust=false;

    // Update is called once per frame
    void Update () {
        if (status == EquipShowStatus.over)
            return;

        if (status == EquipShowStatus.appear)
        {
            EquipAppear();
        }
        else if (status == EquipShowStatus.loopback)
        {
            EquipLoopBack();
        }
        else if (status == EquipShowStatus.loopgo)
        {
            EquipLoopGo();
        }
	}

    public void StopShow()
    {
        status = EquipShowStatus.over;
    }

    public void StartShow(EquipData equipdata)
    {
        lastTime = 0;
        // A gear model is a child already placed in the scene, not a created one, so it must not
        // be destroyed when the previous show was gear. This check reads the old equipData, which
        // is why it comes before the assignment.
        bool isDestroy = true;
        if(equipData!=null && equipData.type==EquipType.gear)
        {
            isDestroy = false;
        }
        equipData = equipdata;
        // Resets the zoom, since a phase that was cut off may have left the field of view at 20 or
        // 25.
        showCamera.fieldOfView = 45;
        DestroyOldEquip(isDestroy);
        CreateEquip();
        status = EquipShowStatus.appear;
    }

    //销毁之前的装备
    public void DestroyOldEquip(bool isisDestroy=true)
    {
        // On the first show there is no container yet, so nothing happens. After that the old
        // container is hidden either way, and CreateEquip reactivates the container the new type
        // uses.
        if (erulerObj != null)
        {
            if (isisDestroy && equip != null)
            {
                Destroy(equip);
            }
            erulerObj.gameObject.SetActive(false);
        }
    }

    //创建装备
    public void CreateEquip()
    {
        if(equipData.type==EquipType.arrow)
        {
            erulerObj = showCamera.transform.Find("ErulerArrow").gameObject;
            // Only the first fileName entry is used as the prefab. It starts at z -5, from where
            // ArrowAppear brings it forward.
            equip=ResourceManager.CreateEquip(equipData.fileName[0]);
            transformObj = equip;
            equip.transform.SetParent(erulerObj.transform, false);
            equip.transform.localPosition = new Vector3(0, 0, -5);
            transformObj.transform.localRotation = Quaternion.identity;
            appearTime =2.0f;
        }
        else if(equipData.type==EquipType.bow)
        {
            appearTime = 0.5f;
            erulerObj = showCamera.transform.Find("ErulerBow").gameObject;
            equip = ResourceManager.CreateEquip(equipData.fileName[0]);
            transformObj = equip;
            equip.transform.SetParent(erulerObj.transform, false);
            equip.transform.Find("sight").gameObject.SetActive(false);
            // This x of -1 is replaced on the first appear frame, when BowAppear starts its slide
            // at -2.
            equip.transform.localPosition = new Vector3(-1,0 , 0);
            transformObj.transform.localRotation = Quaternion.identity;
        }
        else if(equipData.type==EquipType.sight)
        {
            appearTime = 0.8f;
            erulerObj = showCamera.transform.Find("ErulerSight").gameObject;
            // Sight turns and slides through the container's TransformObj pivot, so the model
            // keeps its offset and scale relative to that pivot.
            transformObj = erulerObj.transform.Find("TransformObj").gameObject;
            equip = ResourceManager.CreateEquip(equipData.fileName[0]);
            
            equip.transform.SetParent(transformObj.transform, false);
            equip.transform.localPosition = new Vector3(-0.168f, 0.015f, 0);
            equip.transform.localScale = new Vector3(1.222f, 1.0f, 1.0f);
            // SightAppear overwrites this pivot position on its first frame, starting from (-0.5,
            // 0, -0.1).
            transformObj.transform.localPosition = new Vector3(-0.168f, 0, -0.1f);
            transformObj.transform.localRotation = Quaternion.identity;
        }
        else if(equipData.type==EquipType.gear)
        {
            appearTime = 0.5f;
            erulerObj = showCamera.transform.Find("ErulerGlave").gameObject;
            // Gear reuses a model already under the container instead of creating one.
            equip = erulerObj.transform.Find("wolfarms_skin_new").gameObject;

            // Entry i drives the child GlavesN, where N = i + 1, so entry 0 is Glaves1. An empty
            // name hides that part. Any other name is loaded as a Material from
            // character/Materials under ResourceManager.pathGamePref and set on the part's
            // SkinnedMeshRenderer.
            for(int i=0;i<equipData.fileName.Count;i++)
            {
                string tmpStr= "Glaves" + (i + 1);
               
                GameObject tmpGameObj = equip.transform.Find(tmpStr).gameObject;
                if (equipData.fileName[i]==string.Empty)
                {
                    tmpGameObj.SetActive(false);
                }
                else
                {
                    tmpGameObj.SetActive(true);
                    string tmpStringPath = ResourceManager.pathGamePref + "character/Materials/" + equipData.fileName[i]; ;
                    tmpGameObj.GetComponent<SkinnedMeshRenderer>().material = Resources.Load(tmpStringPath, typeof(Material)) as Material;
                }
            }

           
            
            transformObj = equip;
            equip.transform.localPosition= new Vector3(0, 0, 0);
            // Starts tilted 60 degrees on x, the value GlavesAppear lerps down to 0.
            equip.transform.localEulerAngles = new Vector3(60, 0, 0);
        }
        if (erulerObj != null)
        {
            erulerObj.SetActive(true);
        }
    }

    //出现
    private void EquipAppear()
    {
        lastTime += Time.deltaTime;
        // Clamping makes the final frame use exactly t = 1 in the type handler, so the end pose is
        // reached before AfterEquipAppear switches to loopgo.
        if (lastTime >= appearTime)
        {
            lastTime = appearTime;
        }

        switch(equipData.type)
        {
            case (EquipType.bow):
                BowAppear();
                break;
            case (EquipType.arrow):
                ArrowAppear();
                break;
            case (EquipType.gear):
                GlavesAppear();
                break;
            case (EquipType.sight):
                SightAppear();
                break;
        }
        if (lastTime >= appearTime)
        {
            AfterEquipAppear();
        }
            
    }

    //装备出现后
    private void AfterEquipAppear()
    {
        status = EquipShowStatus.loopgo;
        lastTime = 0;
    }
    private void ArrowAfterAppear()
    {
        showCamera.fieldOfView = 45;
    }
    //箭的出现要求
    private void ArrowAppear()
    {
        float startFoV = 45;
        float endFoV = 25;

         Vector3 pos = new Vector3(0, 0, 0);
         float startZ = -5;
         float endZ = 0;
         // With appearTime 2, z goes from -5 to 0 in the first 0.4 s, and the field of view
         // narrows from 45 to 25 until 1.4 s, then widens back to 45 by 2.0 s. Mathf.Lerp clamps t
         // to 0..1, so in the middle span z stays at 0.
         if (lastTime <= 0.2 * appearTime)
         {
            
            pos.z = Mathf.Lerp(startZ, endZ, lastTime / (appearTime * 0.2f));
            transformObj.transform.localPosition = pos;
            
            showCamera.fieldOfView = Mathf.Lerp(startFoV, endFoV, lastTime / (appearTime * 0.7f));
        }
         else if (lastTime >0.7*appearTime)
            {
                showCamera.fieldOfView = Mathf.Lerp(endFoV, startFoV, (lastTime-appearTime * 0.7f) / (appearTime*0.3f));
            }
         else
         {
            pos.z = Mathf.Lerp(startZ, endZ, lastTime / (appearTime * 0.2f));
            transformObj.transform.localPosition = pos;
        
            showCamera.fieldOfView = Mathf.Lerp(startFoV, endFoV, lastTime / (appearTime*0.7f));
        }
    }

    //获取正确的时间
    //如果最后一次循环还在适应刚出来的时间，知道不当前的deltime的时间旋转即可
    private float GetRightTime(float refTime)
    { 
        float ruleTime; //当前循环时，用来计算旋转时间的时间
        // Returns the frame time minus any overshoot of lastTime past refTime, so a turn does not
        // run past its end. For example, refTime 5, lastTime 5.1 and deltaTime 0.2 give 0.1.
        if (lastTime <= refTime)
        {
            ruleTime = Time.deltaTime;
        }
        else
        {
            ruleTime = Time.deltaTime - (lastTime - refTime);
        }
        return ruleTime;
    }

    //弓的出现要求
    private void BowAppear()
    {
        //位置
        Vector3 pos = new Vector3(0, 0, 0);
        float startX = -2;
        float endX = 0;
        // Slides in from x -2 to 0 over appearTime.
        pos.x = Mathf.Lerp(startX, endX, lastTime / appearTime);
        transformObj.transform.localPosition = pos;
        float ruleTime;
        if (lastTime <= appearTime)
        {
            ruleTime = Time.deltaTime;
        }
        else
        {
            lastTime = appearTime;
            ruleTime = Time.deltaTime - (lastTime - appearTime);
        }
        //旋转
        Vector3 revolvePos=-transformObj.transform.up.normalized*360/appearTime;
        transformObj.transform.Rotate(revolvePos*ruleTime, Space.Self);
        Quaternion tmpQuan=transformObj.transform.rotation;
        // Zeroing the x and z parts of the world rotation keeps only a turn about the y axis,
        // which drops any tilt.
        tmpQuan.x = 0;
        tmpQuan.z = 0;
        transformObj.transform.rotation = tmpQuan;
    }

    //手套的出现要求
    private void GlavesAppear()
    {
        Vector3 startP = new Vector3(60, 0, 0);
        Vector3 endP = new Vector3(0, 0, 0);
        Vector3 pos = startP;
        // Tilts the gear from 60 degrees on x back to upright over appearTime.
        pos.x = Mathf.Lerp(startP.x, endP.x, lastTime / appearTime);
        transformObj.transform.localEulerAngles = pos;
    }


    //准星出来要求
    private void SightAppear()
    {
        Vector3 startP = new Vector3(-0.5f, 0, -0.1f);
        Vector3 endP = new Vector3(0, 0, 0);
        Vector3 pos = startP;
        // The pivot slides from (-0.5, 0, -0.1) to the container origin while it makes one full
        // turn over appearTime.
        pos.x = Mathf.Lerp(startP.x, endP.x, lastTime / appearTime);
        pos.z = Mathf.Lerp(startP.z, endP.z, lastTime / appearTime);
        transformObj.transform.localPosition = pos;
        float ruleTime = GetRightTime(appearTime);
        //旋转
        Vector3 revolvePos = -transformObj.transform.up.normalized * 360 / appearTime;
        transformObj.transform.Rotate(revolvePos * Time.deltaTime, Space.Self);
    }

    //装备出现循环
    private void EquipLoopBack()
    {
        lastTime += Time.deltaTime;
        if (lastTime >= loopBackTime)
        {
            lastTime = loopBackTime;
        }
        switch (equipData.type)
        {
            case (EquipType.bow):
                BowLoopBack();
                break;
            case (EquipType.arrow):
                ArrowLoopBack();
                break;
            case (EquipType.gear):
                GlavesLoopBack();
                break;
            case (EquipType.sight):
                SightLoopBack();
                break;
        }

        if (lastTime >= loopBackTime)
        {
            lastTime = 0;
            // Bow turns 180 degrees in BowLoopGo plus 180 here, and sight turns 360 here; both are
            // full turns, so resetting to identity puts each back at its starting pose.
            if(equipData.type == EquipType.bow || equipData.type == EquipType.sight)
            {
                transformObj.transform.localRotation = Quaternion.identity;
            }
            status = EquipShowStatus.loopgo;
        }
    }
    //相机拉远
    private void CameraViewScaleIn()
    {
        
        float startFoV = showCamera.fieldOfView;
        float endFoV = 45;
        // Lerps from the current value on every frame, so the zoom eases out and reaches exactly
        // 45 when lastTime hits loopBackTime. For example, from 25 at t = 0.5, one frame gives 35.
        showCamera.fieldOfView=Mathf.Lerp(startFoV,endFoV,lastTime/(loopBackTime));
    }
    //循环时，箭的处理
    private void ArrowLoopBack()
    {
        CameraViewScaleIn();
    }

    //循环时，弓的处理
    private void BowLoopBack()
    {
        CameraViewScaleIn();

        float ruleTime= GetRightTime(loopBackTime);
        //旋转
        Vector3 revolvePos = -transformObj.transform.parent.up.normalized * 180 / (loopBackTime);
        transformObj.transform.Rotate(revolvePos * ruleTime, Space.Self);
    }

    //循环时，手套的处理
    private void GlavesLoopBack()
    {
        CameraViewScaleIn();
    }

    //循环时，准星的处理
    private void SightLoopBack()
    {
        CameraViewScaleIn();
        Vector3 startP = new Vector3(0, 0, 0);
        // Brings the pivot from the x of 0.06 that SightLoopGo leaves it at back to 0, while it
        // makes one full turn.
        startP.x = Mathf.Lerp(0.06f, 0, lastTime / loopBackTime);
        transformObj.transform.localPosition = startP;
        
        float ruleTime = GetRightTime(loopBackTime);
        //旋转
        Vector3 revolvePos = -transformObj.transform.up.normalized * 360 / loopBackTime;
        transformObj.transform.Rotate(revolvePos*ruleTime, Space.Self);
    }

    //装备出现旋转
    private void EquipLoopGo()
    {
        lastTime += Time.deltaTime;
        if (lastTime >= loopGoTime)
        {
            lastTime = loopGoTime;
        }
        switch (equipData.type)
        {
            case (EquipType.bow):
                BowLoopGo();
                break;
            case (EquipType.arrow):
                ArrowLoopGo();
                break;
            case (EquipType.gear):
                GlavesLoopGo();
                break;
            case (EquipType.sight):
                SightLoopGo();
                break;
        }

        if (lastTime >= loopGoTime)
        {
            lastTime = 0;
            status = EquipShowStatus.loopback;
        }
    }

    //箭循环出去
    private void ArrowLoopGo()
    {
        float scaleTime = 1.5f;
        // With loopGoTime 5, the zoom from 45 to 25 takes 3.5 s, then holds at 25 because
        // Mathf.Lerp clamps t.
        float rotateTime = loopGoTime-scaleTime;
        
        float startFoV = 45;
        float endFoV = 25;
        showCamera.fieldOfView=Mathf.Lerp(startFoV,endFoV,lastTime/(rotateTime));

        float ruleTime = GetRightTime(loopGoTime);
        // 0.25 * 360 = 90 degrees per second about the parent's forward axis, which is 450 degrees
        // across the 5 s phase. EquipLoopBack does not reset the arrow's rotation.
        Vector3 revolvePos = transformObj.transform.parent.forward.normalized * 0.25f * 360;
        transformObj.transform.Rotate(revolvePos*ruleTime, Space.Self);
        
    }

    //弓循环出去
    private void BowLoopGo()
    {
        float startFoV = 45;
        float endFoV = 25;

        // Zooms from 45 to 25 over the first 2.5 s and back to 45 over the last 2.5 s, while
        // turning 180 degrees about the parent's up axis.
        if(lastTime<=loopGoTime*0.5)
        {
            showCamera.fieldOfView = Mathf.Lerp(startFoV, endFoV,lastTime*2 / (loopGoTime));
        }
        else
        {
            showCamera.fieldOfView = Mathf.Lerp(endFoV, startFoV, (lastTime-loopGoTime*0.5f) *2 / (loopGoTime));
        }

        float ruleTime = GetRightTime(loopGoTime);
        Vector3 revolvePos = -transformObj.transform.parent.up.normalized * 180 / (loopGoTime);
        transformObj.transform.Rotate(revolvePos * ruleTime, Space.Self);
        
    }
    //手套循环出来
    private void GlavesLoopGo()
    {
        float startFoV = 45;
        float endFoV = 25;
        // Zooms from 45 to 25 over the first 3.75 s, then holds at 25 until CameraViewScaleIn
        // widens it in loopback.
        if (lastTime <= loopGoTime * 0.75f)
        {
            showCamera.fieldOfView = Mathf.Lerp(startFoV, endFoV, lastTime / (loopGoTime*0.75f));
        }
        else
        {
            showCamera.fieldOfView =25;
        }
    }

    //准星出来要求
    private void SightLoopGo()
    {
        float startFoV = 45f;
        float endFoV = 20f;
        // Three spans with loopGoTime 5. First the zoom goes from 45 to 20 by 1.5 s. Then the
        // pivot's x slides from 0 to 0.06 between 1.5 and 4 s. Then x holds at 0.06, and the field
        // of view stays at 20 from the first span onward.
        if (lastTime <= loopGoTime*0.3)
        {
            showCamera.fieldOfView = Mathf.Lerp(startFoV, endFoV, lastTime / (loopGoTime * 0.3f));
        }
        else if (lastTime <= loopGoTime * 0.8)
        {
            Vector3 startP = new Vector3(0, 0, 0);
            startP.x = Mathf.Lerp(0, 0.06f, (lastTime - 0.3f * loopGoTime) / (loopGoTime * 0.5f));
            transformObj.transform.localPosition = startP;
        }
        else
        {
            Vector3 startP = new Vector3(0.06f, 0, 0);
            transformObj.transform.localPosition = startP;
        }
    }
}
