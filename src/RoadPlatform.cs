/*
 * Exposes an inspector-set road category through a read-only accessor method.
 */
using UnityEngine;

public class RoadPlatform : MonoBehaviour
{
    public enum Type { Plane, Mounten, Crossing }

    [SerializeField]
    private Type roadType;

    public Type road()
    {
        return roadType;
    }
}
