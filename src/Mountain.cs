using UnityEngine;

public class Mountain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		mr.material.renderQueue = 2800;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
