using UnityEngine;

namespace SplineMesh {
	/// <summary>
	/// A class representing parameters of a node, exposed to the editor.
	/// It stores the position in the spline of the node and the distance from the node to the position of the next node.
	/// </summary>
	public class NodeParameters {

		public double position;
		public double length;

		public Spline spline;
		
		public NodeParameters(Spline spline, float position, float length) {
			this.position = position;
			this.length = length;
			
			this.spline = spline;
		}

		public float PosInSpline {
			get {
				return (float)position;
			}
		}

		public float Length {
			get {
				return (float)length;
			}
		}

		public void Reset () {
			position = 0;
			length = 0;
		}
	}
}
