/*
 * Each frame pushes the Rigidbody with the MoveX/MoveY axes as a force, capped at maxForce length
 * and scaled by frame time over the physics step.
 */
using GameInput;
using UnityEngine;

public class TestRocker : MonoBehaviour
{
    public float maxForce = 5;

    void Update ()
	{

	    float x = GameInputManager.GetAxis("MoveX");
	    float y = GameInputManager.GetAxis("MoveY");
        
	    Vector3 force = new Vector3(x, y, 0);

	    if (force.magnitude > maxForce)
	    {
	        force = force.normalized*maxForce;
	    }


	    transform.GetComponent<Rigidbody>().AddForce(force * (Time.deltaTime / Time.fixedDeltaTime));

		
	}
}
