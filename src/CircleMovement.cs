/*
 * Moves the object around a centre point in the XY plane at a fixed radius and keeps its own z.
 * The angle starts at 120 degrees and falls by 120 degrees per second, so the object turns
 * clockwise.
 */
using UnityEngine;
using DG.Tweening;

public class CircleMovement : MonoBehaviour {
    //半径
    public float r;

    public float w;
    public float speed;

    public Vector3 dotCircle;
    private float x;
    private float y;

    private bool isRun;

    void Start () {
        isRun = true;
        w = 120;
        speed = -120;
    }

    public void SetCircle(Vector3 position)
    {
        dotCircle = position;
        // The radius is the full 3D distance, so any z gap to the centre also makes the circle
        // larger.
        r = Vector3.Distance(transform.position, dotCircle);
    }

    void Update () {
        if (isRun)
        {
            w += speed * Time.deltaTime;
            // For example, w = 90 and r = 2 give x = 0 and y = 2, which places the object straight
            // above the centre.
            x = Mathf.Cos(w * Mathf.Deg2Rad) * r;
            y = Mathf.Sin(w * Mathf.Deg2Rad) * r;
            transform.position = new Vector3(dotCircle.x + x, dotCircle.y + y, transform.position.z);
        }
    }

    public void Move()
    {
        isRun = true;
    }

    public void PauseMove()
    {
        isRun = false;
    }

}
