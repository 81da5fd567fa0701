/*
 * Lets the player row by dragging: the oar turns toward the pointer within an angle range, and the
 * boat slides toward the pointer's side, kept between minX and maxX.
 */
using UnityEngine;

public class EG09_Boat : MonoBehaviour
{
    public float minX;
    public float maxX;
    public float speed;
   
    public GameObject oar;
    public float oarMinAngle;
    public float oarMaxAngle;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        float y = transform.position.y;
        Gizmos.DrawLine(new Vector3(minX, y, 0), new Vector3(maxX, y, 0));
    }

    private void OnMouseDrag()
    {
        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Quaternion toRotation = Quaternion.LookRotation(Vector3.forward, mousePos - (Vector2)oar.transform.position);
        oar.transform.rotation = toRotation;
        // eulerAngles.z reads back in 0 to 360, so oarMinAngle and oarMaxAngle must use that
        // range; a 30° lean to the other side reads as 330.
        float angle = oar.transform.eulerAngles.z;
        oar.transform.eulerAngles = new Vector3(oar.transform.eulerAngles.x, oar.transform.eulerAngles.y, Mathf.Clamp(angle, oarMinAngle, oarMaxAngle));
        // At speed 2 and a 0.02 s frame, the boat moves 0.04 units per drag frame.
        float offset = mousePos.x > oar.transform.position.x ? speed * Time.deltaTime : -speed * Time.deltaTime;
        float x = transform.position.x + offset;
        x = Mathf.Clamp(x, minX, maxX);
        transform.position = new Vector2(x, transform.position.y);
    }
}
