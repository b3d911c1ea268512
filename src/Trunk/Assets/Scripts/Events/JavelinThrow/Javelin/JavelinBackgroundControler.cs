/*
 * Each frame, keeps this background's height in step with the main camera. A ray from the main
 * camera meets a plane through this object; that point goes to screen space and comes back into
 * the world through the camera named CameraBckg, which Start looks up. Only the resulting y,
 * raised by 1.5, is applied.
 */
using UnityEngine;

public class JavelinBackgroundControler : MonoBehaviour
{
    Ray ray;
    Camera cameraBckg;
    Vector3 posOnRay = Vector3.zero;

    void Update()
    {
        // The ray points from the camera toward the environment's y and z at the camera's own x,
        // so it has no x component.
        Vector3 forwardCam = new Vector3(Camera.main.transform.position.x, JavelinEnvironmentManager.manager.transform.position.y, JavelinEnvironmentManager.manager.transform.position.z) - Camera.main.transform.position;
        ray = new Ray(Camera.main.transform.position, forwardCam);
        
        Plane plane = new Plane(Vector3.forward, this.transform.position);
        float distance;
        plane.Raycast(ray, out distance);
        Vector3 pos = ray.GetPoint(distance);
        pos = Camera.main.WorldToScreenPoint(pos);
        // The depth for ScreenToWorldPoint is set to minus the background camera's z.
        pos.z = - cameraBckg.transform.position.z;
        pos = cameraBckg.ScreenToWorldPoint(pos);

        pos = pos + new Vector3(0, 1.5f, 0);



        posOnRay = pos;
        transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
    }

    void Start()
    {
        cameraBckg = GameObject.Find("CameraBckg").camera;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawRay(ray);
        Gizmos.DrawSphere(posOnRay, 2f);
    }
}
