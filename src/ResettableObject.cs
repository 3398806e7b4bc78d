/*
 * Records an object's world position and rotation in Awake so that Restart can put it back there.
 */
using UnityEngine;

public class ResettableObject : MonoBehaviour
{
    Vector3 startPos;
    Quaternion startRot;

    void Awake()
    {
        startPos = transform.position;
        startRot = transform.rotation;
    }

    void Update()
    {
	
    }

    public void Restart()
    {
        transform.position = startPos;
        transform.rotation = startRot;
    }
}
