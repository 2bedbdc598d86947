using Chronos;
using UnityEngine;

/// <summary>
/// Links curTimeline to every AreaClock3D trigger it enters or leaves. curTimeline must be assigned
/// before any contact.
/// </summary>
public class ObjAreaClock3DFix : MonoBehaviour
{
	public Timeline curTimeline = null;

    void OnTriggerEnter(Collider other)
    {

        Debug.Log("------------------------------OnCollisionEnter: " + other.name);

        // 1. add the overlapping Collider3D's GameObject to the list of captured colliders
        AreaClock3D areaClock = other.GetComponent<AreaClock3D>();

        if (areaClock != null)
        {
            // The capture uses the timeline object's position, not the contact point.
            areaClock.Capture_KM(curTimeline, curTimeline.gameObject.transform.position);
            Debug.Log("+++++++++++++ Curtimeline Add: " + areaClock.gameObject.name);
        }
    }

    void OnTriggerStay(Collider other)
    {
        Debug.Log("------------------------------OnTriggerStay: " + other.name);
        // 1. add the overlapping area clock to the timeline's area clocks
        AreaClock3D areaClock = other.GetComponent<AreaClock3D>();

        if (areaClock != null)
        {
            Debug.Log("+++++++++++++ Curtimeline Stay: " + areaClock.gameObject.name);

            // This runs every physics step during an overlap, so the same clock is added again and
            // again.
            curTimeline.areaClocks.Add(areaClock);
        }


    }



    void OnTriggerExit(Collider other)
    {
        Debug.Log("------------------------------OnTriggerExit: " + other.name);

        // 1. release the timeline from the overlapping area clock
        AreaClock3D areaClock = other.GetComponent<AreaClock3D>();

        if (areaClock != null)
        {
            // Releasing on exit pairs with the capture made on entry.
            areaClock.Release_KM(curTimeline);
        }
    }
}
