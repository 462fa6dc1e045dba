using UnityEngine;

/// <summary>
/// Turns this object each frame to face the point under the mouse cursor.
/// </summary>
public class Aiming : MonoBehaviour
{
    private void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Vector3 targetPoint;

        // Když se trefí něco fyzického
        if(Physics.Raycast(ray, out RaycastHit hitInfo))
        {
            targetPoint = hitInfo.point;
        }
        else
        {
            // Jinak se vyrobí fiktivní "podlaha"
            Plane groundPlane = new Plane(Vector3.up, new Vector3(0, transform.position.y, 0));

            if(groundPlane.Raycast(ray, out float enter))
            {
                targetPoint = ray.GetPoint(enter);
            }
            else
            {
                // A ray parallel to or pointing away from the plane gives no point, so the
                // rotation stays as it is.
                return; // nic se neprotnulo => nejde otočit
            }
        }

        // Kam zamířit
        Vector3 direction = (targetPoint - transform.position).normalized;

        // Jen pro nenulový vektor
        if(direction != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
