using UnityEngine;

/// <summary>
/// Spins about the world-space Y axis applied after the start rotation; speed is degrees per
/// second.
/// </summary>
public class planet_rotate : MonoBehaviour
{
	public float fRotateSpeed;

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
		fRotation += Time.deltaTime * fRotateSpeed;
		// The angle is rebuilt from the start rotation each frame, so no drift accumulates; the
		// float angle grows without wrapping.
		transform.rotation = qInitRotation * Quaternion.AngleAxis(fRotation, new Vector3(0, 1, 0));
	}
}
