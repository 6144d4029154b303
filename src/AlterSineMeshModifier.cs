/*
 * Animates a sine scale modifier each frame: the offset grows by 2 per second, and the
 * squared-sine multiplier swings between 0.5 and 1.0625.
 */
using UnityEngine;

[AddComponentMenu( "" )]
public class AlterSineMeshModifier : MonoBehaviour 
{
	public SplineSineScaleModifier meshModifier;

	void Update() 
	{
		meshModifier.offset += 2.0f * Time.deltaTime;
		meshModifier.sinMultiplicator = Mathf.Sin( Time.time ) * 0.75f;
		meshModifier.sinMultiplicator = meshModifier.sinMultiplicator * meshModifier.sinMultiplicator + 0.5f;
	}
}
