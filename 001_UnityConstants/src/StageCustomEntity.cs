/*
 * Holds inspector-set custom entities and their positions, plus a helper that returns a random
 * point within a sphere.
 */
using UnityEngine;
using TalteBex;

public class StageCustomEntity :  CacheBehaviourInstance<StageCustomEntity>{

    static Vector3 ITEM_OFFSET = new Vector3(0, 1, 0);

    public EntityBase[] customEntity;
    public Transform[] customPosition;

    Vector3 RandomInCircle(Vector3 vector, float radius) {
        return vector + Random.insideUnitSphere * radius;
    }
}
