/*
 * Drives the in-game tutorial as a step machine. Update dispatches on step, and each handler shows
 * its prompt or hint animation once, then parks step in a waiting state that Update ignores. Other
 * game code advances the tutorial by calling NoticeCourseStep, by starting ChangeCourseStepDelay
 * as a coroutine, or by calling the public prop and finish handlers directly. Start must find the
 * SenceInit object and the child panels by name before any step runs, and it begins at
 * touchToDraw. Prompt text is guarded by isPromptShowing, which each handler clears so the next
 * prompt can replace it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameCourseManager : MonoBehaviour 
{
	public GameControl gameControl;
	private GameSenceInitor senceInitor;


    public Text txtFlow;

  


    public Image palMask;
    public GameObject TouchProm;
    public GameObject windProm;
    public GameObject btmFinishProm;

	private Image palCoursePrompt;
	private Text txtCoursePrompt;

	private Image palOperation;
	private Image imgPoint;
	private GameObject operatorObj;


	private Image palCourseMask;

    public GameObject palProp;

    /// <summary>
    /// Defaults to over so Update does nothing until Start sets the first step.
    /// </summary>
    public CourseSteps step = CourseSteps.over;

    

    /// <summary>
    /// Set by ShowCoursePrompt; while it is true, new prompt text is ignored.
    /// </summary>
    private bool isPromptShowing = false;


	private GameCourseData courseData; 



	void Start () 
	{
		// Needs a scene object named SenceInit whose initializer exposes the game controller.
		senceInitor = GameObject.Find ("SenceInit").transform.GetComponent<GameSenceInitor> ();
		gameControl = senceInitor.gameController.GetComponent<GameControl> ();

		palCoursePrompt = this.transform.Find ("palCoursePrompt").GetComponent<Image> ();
		txtCoursePrompt = palCoursePrompt.transform.Find ("txtCoursePrompt").GetComponent<Text> ();
		palCoursePrompt.gameObject.SetActive (false);

		palOperation = this.transform.Find ("palOperation").GetComponent<Image> ();
		operatorObj = palOperation.transform.Find ("operatioobj").gameObject;
		palOperation.gameObject.SetActive (false);
		//点击按住提示
		imgPoint = operatorObj.transform.Find ("imgPoint").GetComponent<Image> ();
		// Centers the hint's circular motion on the operation panel's position.
		operatorObj.GetComponent<CircleMovement> ().SetCircle (palOperation.transform.position);

		palCourseMask = this.transform.Find ("palCourseMask").GetComponent<Image> ();
		palCourseMask.gameObject.SetActive (false);

		HideTouchProm ();

		step = CourseSteps.touchToDraw;
	}


	/// <summary>
	/// Only the action steps have handlers; the waitFor states and over fall through, so each
	/// handler runs once per transition.
	/// </summary>
	void Update () 
	{
		if (step == CourseSteps.touchToDraw) 
		{
			TouchToDrawProc ();
		} 
		else if (step == CourseSteps.moveToAim) 
		{
			MoveToAimProc ();
		} 
		else if (step == CourseSteps.releaseToShoot) 
		{
			ReleaseToShootProc ();
		} 
		else if (step == CourseSteps.windShoot) 
		{
			WindShootProc ();
		}
		else if (step == CourseSteps.targetStep) 
		{
			TargetStepProc ();
		} 
        else if (step == CourseSteps.finish) 
		{
			FinishProc ();
		} 
		else if (step == CourseSteps.over) 
		{

		}
	}

	/// <summary>
	/// Returns to the first step. It stops the circular and fading hints, hides the aim panel and
	/// clears the prompt guard so touchToDraw can rewrite the text on the next frame.
	/// </summary>
	public void RedoCourse()
	{
		operatorObj.GetComponent<CircleMovement> ().PauseMove ();
		StopTouchPromp ();
		HideAimOperator ();

		ShowTouchProm ();
		isPromptShowing = false;
		
		step = CourseSteps.touchToDraw;
	}

	//显示课程提示
	private void ShowCoursePrompt(string coursePrompt)
	{
		if (!isPromptShowing) 
		{
			isPromptShowing = true;

			palCoursePrompt.gameObject.SetActive (true);
			txtCoursePrompt.text = coursePrompt;
		}
	
	}


	public void HideCoursePrompt()
	{
		palCoursePrompt.gameObject.SetActive (false);

	}

	private void ShowTouchProm()
	{
		TouchProm.SetActive (true);
		Image btmProm = TouchProm.transform.Find ("btmProm").GetComponent<Image> ();
		// Kills any earlier pulse on this transform so repeated calls do not stack sequences;
		// SetTarget below is what lets this kill reach the sequence.
		btmProm.rectTransform.DOKill ();
		
		Tween scale1 = btmProm.rectTransform.DOScale (1.2f, 1f);
		Tween scale2 = btmProm.rectTransform.DOScale (1f, 1f);
		
		Sequence mySequence = DOTween.Sequence ();
		mySequence.SetTarget (btmProm.rectTransform);
		mySequence.Append (scale1); 
		mySequence.Append (scale2); 
		// Each loop grows to 1.2 and back over 2 seconds, so 1000 loops last about 33 minutes.
		mySequence.SetLoops (1000); 
		mySequence.SetAutoKill (true); 
	
	}

	private void ShowFinishProm()
	{
		btmFinishProm.SetActive (true);
		Image btmProm = btmFinishProm.transform. GetComponent<Image> ();
		// Same pulse as the touch hint, applied to the finish button's own image.
		btmProm.rectTransform.DOKill ();
		
		Tween scale1 = btmProm.rectTransform.DOScale (1.2f, 1f);
		Tween scale2 = btmProm.rectTransform.DOScale (1f, 1f);
		
		Sequence mySequence = DOTween.Sequence ();
		mySequence.SetTarget (btmProm.rectTransform);
		mySequence.Append (scale1); 
		mySequence.Append (scale2); 
		mySequence.SetLoops (1000); 
		mySequence.SetAutoKill (true); 

	}

	public void HideTouchProm()
	{
		TouchProm.SetActive (false);
	}

	private void ShowAimOperator()
	{
		palOperation.gameObject.SetActive (true);
	}

	private void HideAimOperator()
	{
		palOperation.gameObject.SetActive (false);
	}

	private void StopTouchPromp()
	{
		imgPoint.DOKill ();
	}

	private void TouchPromp()
	{
		imgPoint.DOKill ();
		Color t = imgPoint.color;
		t.a = 1f;
		imgPoint.color = t;
		// Alpha is reset to opaque first, then fades to 0 over 1 second, restarting from opaque on
		// each loop.
		Tween t2 = imgPoint.DOFade (0f, 1f);
		t2.SetLoops (1000);
	}

	private void MovePromp()
	{
		operatorObj.GetComponent<CircleMovement> ().Move ();
	}





	private void CourseOver()
	{
		Destroy (this.gameObject);
	}



	private void TouchToDrawProc()
	{
		ShowCoursePrompt ("触摸并按住弓箭");
		ShowTouchProm ();
		// Cleared right away so the next step's prompt can replace this text.
		isPromptShowing = false;
		// Parks here until outside code reports the player has touched and started aiming.
		step = CourseSteps.waitForAimStep;
	}






	private void MoveToAimProc()
	{
		HideTouchProm ();
		ShowCoursePrompt ("移动手指瞄准目标");
		isPromptShowing = false;
		ShowAimOperator ();
		TouchPromp ();
		// Starts the circular finger motion that was paused by RedoCourse or never started.
		operatorObj.GetComponent<CircleMovement> ().Move ();
		step = CourseSteps.waitForReleaseProm;
	}




	private void ReleaseToShootProc()
	{
		ShowCoursePrompt ("发布并击中!");
		isPromptShowing = false;
		HideAimOperator ();
		step = CourseSteps.waitForReleaseShoot;

	}





	private void WindShootProc()
	{
		ShowCoursePrompt ("风速会影响箭头");
		isPromptShowing = false;
		// Mask dims the scene while the wind hint is shown; TargetStepProc hides it again.
		palMask.gameObject.SetActive (true);
		windProm.SetActive (true);
		step = CourseSteps.waitForTargetStep;
	}

	public void NoticeCourseStep(CourseSteps courseStep)
	{
		step = courseStep;
	}

	private void TargetStepProc()
	{
		palMask.gameObject.SetActive (false);
		HideCoursePrompt ();
		(gameControl.GetGameUi() as CourseUiManager).ShowTarget ();
		step = CourseSteps.waitForPropPromptStep;
	}

	public void PromUsinPropProc()
	{
		palMask.gameObject.SetActive (true);
		ShowPropPrompt ();
		step = CourseSteps.waitForPropUseStep;
	}

	public void TryUsingPropProc()
	{
		// Step is set before the prompts change, so the last-shot hint belongs to
		// waitForLastShoot.
		step = CourseSteps.waitForLastShoot;
		HidePropPrompt ();
		ShowLastShoot ();
	}

	public void ShowLastShoot()
	{
		palProp.transform.Find ("promShootStep").gameObject.SetActive (true);
	

	}

	public void WaitforFinishProc()
	{
		palProp.transform.Find ("promShootStep").gameObject.SetActive (false);
		step = CourseSteps.waitForFinish;
	}

	public void HidePropPrompt()
	{
		palMask.gameObject.SetActive (false);
		gameControl.GetGameUi ().btnBullEye.gameObject.SetActive (false);
	}

	public void ShowPropPrompt()
	{
		palMask.gameObject.SetActive (true);
		gameControl.GetGameUi ().btnBullEye.gameObject.SetActive (true);
		Image imgIcon = gameControl.GetGameUi().btnBullEye.transform.Find("promstep").Find ("imgTouchFinger").GetComponent<Image> ();
		Vector3 iconPos = imgIcon.transform.localPosition;
		// Finger hint shrinks to 0.8 while rising 30 units in 0.3 s, then returns to full size and
		// its original height over 1 s, looping forever.
		Vector3 endPos = iconPos + new Vector3 (0, 30, 0);
		Tween tween1 = imgIcon.rectTransform.DOScale (0.8f, 0.3f);
		Tween tween2 = imgIcon.rectTransform.DOLocalMoveY (endPos.y, 0.3f);
		Tween tween3 = imgIcon.rectTransform.DOScale (1f, 1f);
		Tween tween4 = imgIcon.rectTransform.DOLocalMoveY (iconPos.y, 1f);
		
		Sequence s = DOTween.Sequence ();
		s.Append (tween1);
		s.Join (tween2);
		s.Append (tween3);
		s.Join (tween4);
		s.SetLoops (-1);

	}



	private void FinishProc()
	{
        (gameControl.GetGameUi() as CourseUiManager).HideTarget();
        ShowCoursePrompt ("好！ 你已通过课程，请享受游戏!");
        // over has no handler, so the tutorial stays idle with this final prompt shown.
        step = CourseSteps.over;

    }


    /// <summary>
    /// Must be run with StartCoroutine. After the delay in seconds it sets the step, overriding any
    /// step set in the meantime.
    /// </summary>
    public IEnumerator ChangeCourseStepDelay(float delay, CourseSteps newStep)
    {
		yield return new WaitForSeconds (delay);
		step = newStep;

    }
}
