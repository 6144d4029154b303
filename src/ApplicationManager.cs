/*
 * MonoBehaviour with one public Quit method and no state.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour {

	public void Quit()
	{
	}

}
