/*
 * Keeps this object at the midpoint between give and take and eases the camera toward that point
 * plus the offset recorded in Start. The field of view also widens as the two spread apart.
 */
using UnityEngine;

public class CamTrack : MonoBehaviour {

    [SerializeField]
    private GameObject cam;
    [SerializeField]
    private Transform give;
    [SerializeField]
    private Transform take;

    private float dist;
    private Vector3 offset;
    private Camera camCom;

    void Start ()
    {
        Vector3 pos = take.position - give.position;
        pos = 0.5f * pos;
        pos = give.position + pos;

        transform.position = pos;

        dist = Vector3.Distance(give.position, take.position);

        offset = cam.transform.position - transform.position;

        camCom = cam.GetComponent<Camera>();
    }
	
	void Update ()
    {
        Vector3 pos = take.position - give.position;
        pos = 0.5f * pos;
        pos = give.position + pos;

        transform.position = pos;

        cam.transform.position = Vector3.Lerp(cam.transform.position, pos + offset, Time.deltaTime*4);

        float fDist = Vector3.Distance(give.position, take.position);
        // The ratio to the starting gap is clamped to 1..2 and mapped to 0..20 extra degrees, so
        // twice the starting gap aims for 60+20=80.
        float fov = fDist / dist;
        fov = Mathf.Clamp(fov, 1, 2);
        fov--;
        fov *= 20;
        camCom.fieldOfView = Mathf.Lerp(camCom.fieldOfView, 60 + fov, Time.deltaTime * 3);
    }
}
