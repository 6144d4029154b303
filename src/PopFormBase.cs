/*
 * Base pop-up behaviour: press and release scale the confirm button, and confirm and close both
 * remove the pop-up through PopRemoveBorder. Subclasses may override ClickBtnClose.
 */
using UnityEngine;


public class PopFormBase : MonoBehaviour
{
	public UnityEngine.UI.Button btnConfirm = null;

	public void ClickBtnAfterBuyConfirmBegin()
	{
		UIBaseManager.MakeBtnScale (btnConfirm, true);
	}

	public void ClickBtnAfterBuyConfirmCancel()
	{
		if (btnConfirm != null)
		{
			UIBaseManager.MakeBtnScale (btnConfirm, false);
		}
	}

	public void ClickBtnAfterBuyConfirm()
	{
		UIBaseManager.PopRemoveBorder ();
	}

	public virtual void ClickBtnClose()
	{
		UIBaseManager.PopRemoveBorder();
	}
}
