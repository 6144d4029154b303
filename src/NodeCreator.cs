using UnityEngine;
using SplineMesh;

/// <summary>
/// A sample class that shows how to use spline manipulation functions.
/// It creates or deletes a node in a spline when the user press some keys.
/// </summary>
[AddComponentMenu("")]
public class NodeCreator : MonoBehaviour {

	/// <summary>
	/// The spline to manipulate.
	/// </summary>
	public Spline spline;
	public SplineMesh.SplineMesh splineMesh;

	void Update () {
		Move ();
		// add a node on space key pressed
		if (Input.GetKeyDown(KeyCode.Space)) {
			GameObject node = spline.AddSplineNode();
			node.transform.position = this.transform.position;
			
			splineMesh.segmentCount += 3;
		}

		// remove a node on x key pressed
		if (Input.GetKeyDown(KeyCode.X)) {
			SplineNode[] nodes = spline.SplineNodes;
			if (nodes.Length < 1) {
				return;
			}
			SplineNode node = nodes[0];
			spline.RemoveSplineNode(node);
			
			splineMesh.segmentCount -= 3;
		}
	}

	private void Move () {
		if (Input.GetKey(KeyCode.W)) {
			this.transform.position = this.transform.position + Vector3.forward * Time.deltaTime * 4;
		}
		if (Input.GetKey(KeyCode.S)) {
			this.transform.position = this.transform.position + Vector3.back * Time.deltaTime * 4;
		}
		if (Input.GetKey(KeyCode.A)) {
			this.transform.position = this.transform.position + Vector3.left * Time.deltaTime * 4;
		}
		if (Input.GetKey(KeyCode.D)) {
			this.transform.position = this.transform.position + Vector3.right * Time.deltaTime * 4;
		}
	}
}
