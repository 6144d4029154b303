/*
 * Turns the MoveX and MoveY input axes into a force on this object's Rigidbody, capped at
 * maxForce, and can reset the capsule body.
 */
using UnityEngine;
using GameInput;


public class RockerControl : MonoBehaviour {

    public Rigidbody rockerCapsule;
    public float maxForce = 5.0f;
    /// <summary>
    /// 更新force
    /// </summary>
    protected void UpdateForce()
    {
        float x = GameInputManager.GetAxis("MoveX");
        float y = GameInputManager.GetAxis("MoveY");
        Vector3 d = new Vector3(x, y, 0);
        // Caps the force's length while keeping its direction, e.g. input (6, 8) has length 10 and
        // becomes (3, 4) at maxForce 5.
        if(d.magnitude > maxForce)
        {
            d = d.normalized * maxForce;
        }

        transform.GetComponent<Rigidbody>().AddForce(d);
    }
    
    protected void StopForce()
    {
        // Zeroes velocity and moves the capsule to the world origin.
        rockerCapsule.velocity = new Vector3();
        rockerCapsule.transform.position = new Vector3();
    }
}
