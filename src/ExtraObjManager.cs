/*
 * Logs a message whenever Unity reports a trigger or collision contact on this object's collider.
 */
using UnityEngine;

public class ExtraObjManager : MonoBehaviour
{

	// **************************************************
	// ******************  核心对象  ********************
	// **************************************************

	public ExtraObjManager(){}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Unity calls these only when a collider is present and a rigidbody is involved in the
	/// contact.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		Debug.Log("something hit me!");
	}
	void OnCollisionEnter(Collision  collision) {
		Debug.Log("something hit me!");
	}
}
