/*
 * On Start, places centerObj at obj1 offset by a fraction of the obj1–obj2 distance, along +x or
 * −y per type.
 */
using UnityEngine;

public class Center : MonoBehaviour
{
    public GameObject obj1;
    public GameObject obj2;
    public GameObject centerObj;
    public CENTER_TYPE type;

    public enum CENTER_TYPE
    {
        HORIZONTAL,
        VERTICAL,
    }

    public float distanceRateFromObj1 = 0.5f;

	void Start ()
    {
        // The full 3D distance is used, so objects 4 units apart at rate 0.5 put centerObj 2 units
        // from obj1, whatever direction obj2 lies.
        float dis = Vector3.Distance(obj1.transform.position, obj2.transform.position);
        Vector3 pos = obj1.transform.position;
        switch (type)
        {
            case CENTER_TYPE.HORIZONTAL:
                pos.x += (dis * distanceRateFromObj1);
                break;
            case CENTER_TYPE.VERTICAL:
                // Vertical steps downward, decreasing y.
                pos.y -= (dis * distanceRateFromObj1);
                break;
        }

        centerObj.transform.position = pos;
    }
}
