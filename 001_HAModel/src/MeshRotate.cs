/*
 * Spins the object at speed degrees per second on each axis, restarting from its Awake-time local
 * angles every time it is enabled.
 */
using UnityEngine;

public class MeshRotate : MonoBehaviour {

    private Vector3 startAngle;

    public Vector3 speed = new Vector3(0f, 360f, 0f);

    void Awake()
    {
        startAngle = transform.localEulerAngles;
    }

    void OnEnable()
    {
        transform.localEulerAngles = startAngle;
    }
	
	void Update () {
        if (gameObject.activeSelf)
        {
            transform.localEulerAngles += speed * Time.deltaTime;
        }
    }
}
