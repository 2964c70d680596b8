using UnityEngine;

[ExecuteInEditMode]
public class SpotlightTester : MonoBehaviour
{
    public Light spotlight;
    public Floor floor;
    public Vector2Int homeLoc;
    public Vector2Int myLoc; 

    /// <summary>
    /// Does nothing until both the spotlight and the floor are assigned.
    /// </summary>
    public void OnValidate()
    {
        if (spotlight != null && floor != null)
        {
            //We want to know the angle at which the spotlight should be facing in terms
            //of where we are in the levels and where the home is.
            Vector2 spotlightToHome = homeLoc - myLoc;
            //We flip the X because this is the X on the *level* map system, and unity uses one opposite
            spotlightToHome.x *= -1;
            // A level offset of (1, 0) flips to (-1, 0) and gives 90 here; rotating forward by 90
            // about up lands on world +x.
            float angle = Vector2.SignedAngle(Vector2.up, spotlightToHome);

            //Find Floor Top
            Vector3 floorPoint = floor.generationBounds.center + floor.transform.position;

            //Find Spotlight Side by Rotating the Spotlight Point onto that Floor Top
            Vector3 spotlightPoint = floor.spotlightRadius * (Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward);
            // Height is added after the rotation, so only the horizontal radius turns with the
            // angle.
            spotlightPoint.y += floor.spotlightHeight;

            //Apply 
            spotlight.transform.position = floorPoint + spotlightPoint;

            //Point it at the center of the floor
            Vector3 floorCenter = floor.generationBounds.center;
            floorCenter.y += floor.spotlightTargetOffset;
            spotlight.transform.LookAt(floorCenter, Vector3.up);

            //For In-Editor Changes
            floor.spotlightIntensity = spotlight.intensity;
        }
    }

    /// <summary>
    /// Re-runs the placement when the floor changes outside the inspector.
    /// </summary>
    public void OnFloorUpdated()
    {
        OnValidate();
    }
}
