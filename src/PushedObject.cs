/*
 * A marker component: an object counts as pushed-type when it carries this component, whatever its
 * Pushed flag holds.
 */
using UnityEngine;

public class PushedObject : MonoBehaviour
{
    public bool Pushed { get; set; }

    void Start()
    {
	
    }
	
    void Update()
    {
	
    }

    public static bool IsPushedObject(GameObject gObj)
    {
        return gObj.GetComponent<PushedObject>() != null;
    }
}
