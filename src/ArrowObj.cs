/*
 * Drives an arrow's spin and its shake on impact. While rotation is on, Update turns the arrow
 * about its own axes at rotationPerSecond. BeginShake starts a 0.5 s shake that first turns the
 * arrow toward world +Z. It then swings the X angle along curve, starting from the angle recorded
 * by RecordEulerAngle, so RecordEulerAngle should be called before BeginShake.
 */
using UnityEngine;

public class ArrowObj : MonoBehaviour
{
	public Vector3 rotationPerSecond;

	private bool isRotation;
	private bool isShake;
	private float lastShakeTime;
	public AnimationCurve curve;
	public int shooterIdx;
	private Vector3 initShakeAngles = new Vector3();

	Quaternion startRotation;
	Quaternion targetRotation;
	public Vector3 eulerArrowShoot = new Vector3();

    float maxShakeTime = 0.5f;
    float maxAngle = 6;

    void Start() 
	{
		isShake = false;
		// 5400 degrees per second about local Z, i.e. 15 turns a second; SetRotationPerSecond
		// replaces it with 1800 along the given direction.
		rotationPerSecond = new Vector3(0.0f, 0.0f, 5400.0f);
	}

	void Update () 
	{
		if (isRotation) 
		{
			transform.Rotate(rotationPerSecond * Time.deltaTime, Space.Self);
		}

        Shake();
    }
    void Shake()
    {
        if(isShake)
        {
            lastShakeTime += Time.deltaTime;
            if (lastShakeTime >= maxShakeTime)
            {
                lastShakeTime = maxShakeTime;
                isShake = false;
            }
            // The orientation reaches its target in the first 20% of the shake: t is 0.5 at 0.05 s
            // and 1 from 0.1 s on.
            float t = lastShakeTime / (maxShakeTime * 0.2f);
            if (t > 1)
            {
                t = 1;
            }
            transform.rotation = Quaternion.Slerp(startRotation, targetRotation, t);

            Vector3 curAngles = this.transform.eulerAngles;
            // X is overwritten after the slerp, so the curve output times 6 degrees is added to
            // the recorded shoot X. At 0.25 s the curve is sampled at 0.5.
            curAngles.x = initShakeAngles.x + curve.Evaluate(lastShakeTime / maxShakeTime) * maxAngle;
            this.transform.eulerAngles = curAngles;
        }
    }
	public void BeginShake()
	{
        Vector3 tarPos = new Vector3(0, 0, 1);
        targetRotation = Quaternion.LookRotation(tarPos);
        startRotation = transform.rotation;
		initShakeAngles = eulerArrowShoot;
		isShake = true;
		lastShakeTime = 0.0f;
	}
	public void StartRotaion()
	{
		isRotation = true;
	}

	public void StopRotaion() 
	{
		isRotation = false;
	}
	
	public void SetRotationPerSecond( Vector3 rotation )
    {
        this.rotationPerSecond = rotation.normalized*1800;
    }

    public void RecordEulerAngle(Vector3 erlerAngele)
    {
        eulerArrowShoot = erlerAngele;
    }

    public void SetShooter(int index)
    {
        shooterIdx = index;
    }
	


}
