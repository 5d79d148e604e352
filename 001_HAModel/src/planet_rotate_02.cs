using UnityEngine;

/// <summary>
/// Same as planet_rotate, but spins about X, and the speed is a property, so the Inspector does not
/// show it.
/// </summary>
public class planet_rotate_02 : MonoBehaviour
{
	public float FRotateSpeed
	{
		get;
		set;
	}

	private float fRotation;

	private Quaternion qInitRotation;

	// Use this for initialization
	void Start()
	{
		qInitRotation = transform.rotation;
	}

	// Update is called once per frame
	void Update()
	{
		fRotation += Time.deltaTime * FRotateSpeed;
		// The angle accumulates without wrapping; the speed stays 0 until code sets it.
		transform.rotation = qInitRotation * Quaternion.AngleAxis(fRotation, new Vector3(1, 0, 0));
	}
}
