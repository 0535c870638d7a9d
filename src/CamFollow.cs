/*
 * Keeps a camera trailing a target after each frame's movement. It eases the camera's yaw toward
 * the target's yaw, sets the position distance units behind along that eased yaw and height units
 * above the target, and keeps the starting pitch. ShakeCamera raises a flag for half a second;
 * while it is set, LateUpdate adds random jitter to the position.
 */
using System.Collections;
using UnityEngine;

public class CamFollow : MonoBehaviour
{
	public Transform target;
    private Transform camTransform;
    public float distance = 10f;
    public float height = 5f;
    private float toRotation;
    private float toHeight;
    private float fromRotation;
    private float fromHeight;
    private float camRotationAngle;
    private Quaternion camRotation;
    private float initialCameraXAngle;
    private bool checkError = false;
    private float errorPos = 0;
    private Vector3 pos;
    private void Start()
    {
        camTransform = transform;
		initialCameraXAngle = camTransform.eulerAngles.x;
    }

    private void LateUpdate()
    {
        toRotation = target.eulerAngles.y;
        fromRotation = camTransform.eulerAngles.y;

        // Moves 10×deltaTime of the way to the target yaw, taking the shorter way round 360. At 60
        // fps that is about a sixth per frame; at deltaTime 0.1 or more the factor clamps to 1 and
        // the camera snaps.
        camRotationAngle = Mathf.LerpAngle(fromRotation, toRotation, 10f * Time.deltaTime);
        camRotation = Quaternion.Euler(0, camRotationAngle, 0);
       
        if(checkError)
        {
            errorPos = Random.Range(-0.1f, 0.1f);
        }
        else
        {
            errorPos = 0f;
        }
        pos = camTransform.position;
        // The same random offset goes on x and z, and on y when not sliding, so the jitter runs
        // along a diagonal rather than in independent axes.
        pos.x = target.position.x + errorPos;
        pos.z = target.position.z + errorPos;
        // While sliding the height offset is dropped so the camera sits at the target's own
        // height; this needs a NewPlayerTest component on the target.
        if (target.GetComponent<NewPlayerTest>().slide)
        {
            pos.y = target.position.y;
        }
        else
        {
            pos.y = target.position.y + height + errorPos;
        }

        // Steps back opposite the eased facing; with yaw 0 and distance 10 this subtracts 10 from
        // z.
        pos -= camRotation * Vector3.forward * distance;
       
        camTransform.position = pos;
        camTransform.eulerAngles = new Vector3(initialCameraXAngle, camRotationAngle, camTransform.eulerAngles.z);
    }

    IEnumerator ShakeCamera()
    {
        checkError = true;
            yield return new WaitForSeconds(0.5f);
        checkError = false;             
    }
}
