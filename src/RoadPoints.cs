/*
 * Stores an inspector-chosen point category and returns it on request.
 */
using UnityEngine;

public class RoadPoints : MonoBehaviour {
    public enum Type { NULL,Bulding,Sign,FinishLine}
    [SerializeField]
    private Type Point;

    public Type roadPoint()
    {
        return Point;
    }
}
