/*
 * Builds one room from a grid location and a seed. It picks a floor prefab, places exits on the
 * floor's edges and scatters trees. The home room then gets a house; other rooms get the
 * spotlight, a throwable light and enemies. All random choices come from one System.Random, seeded
 * from the location's hash plus the seed and drawn in a fixed order, so the same inputs repeat a
 * layout and reordering the steps changes it. Generate writes the random source, floor, room and
 * location fields that every placement step reads, so those steps only work after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleRoomGenerator : ARoomGenerator
{
    public ObjectCollection trees;
    public ObjectCollection floors;
    public ObjectCollection exits;
    public GameObject throwableLightPrefab;
    /// <summary>
    /// A single scene light that is moved for each non-home room and switched off in the home room.
    /// </summary>
    [Tooltip("Should be a scene reference as it is not instantiated")]
    public Light spotLight;
    public GameObject HousePrefab;
    public AEnemy enemyPrefab;

    /// <summary>
    /// Per-call state written by Generate and read by the placement methods; each Generate call
    /// overwrites it.
    /// </summary>
    private System.Random rand;
    private Floor floor;
    private Vector2Int roomLoc;
    private Room room;

    private void Awake()
    {
    }

    public override Room Generate(Vector2Int location, int seed, RoomDef roomDef, Transform roomParent)
    {
        int hash = location.GetHashCode() + seed;
        rand = new System.Random(hash);

        room = new Room(roomDef);
        roomLoc = location;

        // The floor must exist first, because every later step reads its bounds, counts or
        // spotlight settings.
        GenerateFloor(roomParent);

        if (room.RoomDef.HomeRoom)
        {
            spotLight.enabled = false;
            PlaceHouse(roomParent);
        }

        PlaceOpenExits(roomParent);
        PlaceTrees(roomParent);

        if (!room.RoomDef.HomeRoom)
        {
            spotLight.enabled = true;
            PlaceSpotlight(location);
            // The light's position is passed on so enemies are spawned away from it.
            Vector3 lightPos = PlaceThrowableLight(roomParent);
            PlaceEnemies(roomParent, lightPos);
        }

        return room;
    }

    private void GenerateFloor(Transform roomParent)
    {
        GameObject floorPrefab = rand.Draw(floors.objects);

        GameObject floorGob = Instantiate(floorPrefab, Vector3.zero, Quaternion.identity, roomParent);
        floor = floorGob.GetComponent<Floor>();
    }

    private void PlaceTrees(Transform roomParent)
    {
        int numTrees = rand.Range(floor.numTreesMinMax);

        int placedTrees = 0;
        int numIterations = 0;
        // Capped at 500 attempts, so the loop ends even when few spots succeed; fewer than
        // numTrees trees may then be placed.
        while (placedTrees < numTrees && numIterations < 500)
        {
            numIterations++;

            GameObject treePrefab = rand.Draw(trees.objects);
            Renderer renderer = treePrefab.GetComponentInChildren<Renderer>();

            // A random offset between the bounds' min and max is added to the centre. For bounds
            // centred at the origin with extents 10, this gives -10 to 10 on each axis.
            Vector3 initialTryPosition = floor.generationBounds.center + rand.Range(floor.generationBounds.min, floor.generationBounds.max);
            float radius = renderer.bounds.extents.magnitude * 0.5f;

            // Cast to get ground position & check that ground is indeed there
            RaycastHit hit;
            // The sphere starts 50 units up, sized at half the renderer's extent length. If it
            // first touches anything not on the terrain layer, such as an earlier tree, the
            // attempt is rejected.
            if (Physics.SphereCast(initialTryPosition + Vector3.up * 50f, radius, Vector3.down, out hit)
                && hit.transform.gameObject.layer == DarkPathConsts.LAYER_TERRAIN)
            {
                placedTrees++;

                GameObject tree =
                    Instantiate(treePrefab, hit.point, Quaternion.identity, roomParent);
                // Each accepted tree gets a random yaw between -180 and 180 degrees.
                tree.transform.Rotate(tree.transform.up, rand.Range(-180f, 180f));
            }
        }
    }

    private void PlaceOpenExits(Transform roomParent)
    {
        System.Collections.Generic.List<Direction> openExits = room.RoomDef.GetOpenExits();
        foreach (Direction dir in openExits)
        {
            Vector3 position = floor.generationBounds.center;
            Vector3 floorExtents = floor.generationBounds.extents;

            float yRotation = 0f;
            // Each exit sits on the matching edge of the floor bounds, at a random spot within 90%
            // of that edge's half-length. With an x extent of 20, a North exit gets an x offset
            // between -18 and 18 and sits at the far z edge.
            switch (dir)
            {
                case Direction.North:
                    position += new Vector3(rand.Range(floorExtents.x * -0.9f, floorExtents.x * 0.9f), 0f, floorExtents.z);
                    break;
                case Direction.East:
                    position += new Vector3(floorExtents.x, 0f, rand.Range(floorExtents.z * -0.9f, floorExtents.z * 0.9f));
                    yRotation = 90f;
                    break;
                case Direction.South:
                    position += new Vector3(rand.Range(floorExtents.x * -0.9f, floorExtents.x * 0.9f), 0f, -floorExtents.z);
                    yRotation = 180f;
                    break;
                case Direction.West:
                    position += new Vector3(-floorExtents.x, 0f, rand.Range(floorExtents.z * -0.9f, floorExtents.z * 0.9f));
                    yRotation = -90f;
                    break;
            }

            GameObject exit = Instantiate(rand.Draw(exits.objects), position, Quaternion.identity, roomParent);
            exit.name = dir.ToString() + " Exit";
            // Rotated after placement so each exit faces out along its side: 0, 90, 180 or -90
            // degrees about Y.
            exit.transform.Rotate(exit.transform.up, yRotation);
            Exit exitComp = exit.GetComponentInChildren<Exit>();
            // The target is this room's location plus the direction's delta, and the exit is then
            // registered on the room under that direction.
            exitComp.TargetRoomLoc = roomLoc + dir.LocationDelta();

            room.SetExit(dir, exitComp);
        }
    }

    private Vector3 PlaceThrowableLight(Transform roomParent)
    {
        // Pick a position somewhere close to the center
        Vector3 pos = floor.generationBounds.center;
        // The offset range is 30% of the bounds' min and max, which keeps the light near the
        // middle: extents of 10 around the origin give -3 to 3.
        pos += rand.Range(floor.generationBounds.min * 0.3f, floor.generationBounds.max * 0.3f);

        // Raycast for ground & place where relevant
        RaycastHit hit;
        // If the ray finds nothing, no light is spawned, but the unadjusted point is still
        // returned and used for enemy spacing.
        if (Physics.Raycast(pos + Vector3.up * 50f, Vector3.down, out hit))
        {
            pos = hit.point;
            Instantiate(throwableLightPrefab, pos, Quaternion.identity, roomParent);
        }

        return pos;
    }

    private void PlaceSpotlight(Vector2 location)
    {
        Vector2 homeOffset = (Vector2)Game.Instance.generator.LevelGenerator.HomeLoc - location;
        // Negating x makes SignedAngle's counter-clockwise result match Unity's clockwise Y
        // rotation. A grid offset of (1,0) gives 90 degrees and places the light toward +X; (0,1)
        // gives 0 degrees, toward +Z.
        homeOffset.x *= -1f;
        float homeDir = Vector2.SignedAngle(Vector2.up, homeOffset);

        Vector3 centerPos = floor.generationBounds.center + floor.transform.position;
        // The light sits spotlightRadius from the centre in the home direction, raised by
        // spotlightHeight. It then aims at the bounds centre lifted by spotlightTargetOffset.
        Vector3 offset = floor.spotlightRadius * (Quaternion.AngleAxis(homeDir, Vector3.up) * Vector3.forward);
        offset.y += floor.spotlightHeight;

        spotLight.transform.position = centerPos + offset;
        Vector3 lookAtPosition = floor.generationBounds.center;
        lookAtPosition.y += floor.spotlightTargetOffset;
        spotLight.transform.LookAt(lookAtPosition, Vector3.up);

        spotLight.intensity = floor.spotlightIntensity;
    }

    private void PlaceEnemies(Transform roomParent, Vector3 lightPos)
    {
        int enemies = rand.Range(floor.numEnemiesMinMax);

        // With no wins, exactly one enemy is placed. Otherwise the rolled count is scaled by 0.75
        // per win and truncated: a roll of 4 gives 3 after one win and 6 after two, while a roll
        // of 1 after one win gives 0.
        if (Game.NumWins == 0) {
            enemies = 1;
        } else {
            enemies = (int)(enemies  * (Game.NumWins * 0.75));
        }

        float radius = 0.4f;

        int placedEnemies = 0;
        int numIters = 0;
        // Capped at 100 attempts; rejected spots use up attempts too.
        while (placedEnemies < enemies && numIters < 100)
        {
            numIters++;
            Vector3 initialTryPosition = floor.generationBounds.center + new Vector3(0, 1f, 0);
            initialTryPosition += rand.Range(floor.generationBounds.min, floor.generationBounds.max);

            // Cast to get ground position & check that ground is indeed there
            RaycastHit hit;
            if (Physics.SphereCast(initialTryPosition + Vector3.up * 50f, radius, Vector3.down, out hit)
                && hit.transform.gameObject.layer == DarkPathConsts.LAYER_TERRAIN)
            {
                Vector3 spawnPos = hit.point;
                // A squared distance above 150 means more than about 12.2 units from the light.
                if (Vector3.SqrMagnitude(lightPos - spawnPos) > 150f) {
                    var enemyObject = Instantiate(enemyPrefab);
                    enemyObject.transform.parent = roomParent;
                    // One unit above the ground hit, as the sample point is above flat ground, so a
                    // light's ray to the enemy does not end on the ground.
                    enemyObject.transform.position = spawnPos + Vector3.up;
                    var rotation = enemyObject.transform.eulerAngles;
                    rotation.y = rand.Range(0, 360);
                    enemyObject.transform.eulerAngles = rotation;
                    placedEnemies++;
                    Debug.Log("Placed Enemy at " + hit.point);
                }
            }
        }

        Debug.Log("Placed " + placedEnemies + " enemies");
    }

    private void PlaceHouse(Transform roomParent) {
        // The house is placed at the floor's bounds centre with a random yaw.
        GameObject house = Instantiate(HousePrefab, floor.generationBounds.center, Quaternion.identity, roomParent);
        house.transform.Rotate(Vector3.up, rand.Range(-180, 180));
    }

    private bool CheckSpawnPos(Vector3 enemyPos, Vector3 lightPos, float lightRange) 
    {
        RaycastHit hit;
        Vector3 dir = enemyPos - lightPos;
        return !Physics.Raycast(lightPos, dir, out hit, lightRange, ~(1 << DarkPathConsts.LAYER_ENEMIES));
    }
}
