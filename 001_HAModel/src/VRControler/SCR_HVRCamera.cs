/*
 * MonoBehaviour exposing a static f_instance; its helper instantiates a prefab loaded through
 * Tools, scales it by 100 and parents it to the camera's parent.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VRControler
{
	public class SCR_HVRCamera : MonoBehaviour
	{
		public SCR_HVRCamera()
		{
		}

		public static SCR_HVRCamera f_instance { get; private set; }

		/// <summary>
		/// Uses the static instance's parent, not this component's own, so f_instance must be set
		/// first.
		/// </summary>
		private GameObject CreatScenePrefab(string Path)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Tools.Load<GameObject>(Path));
			gameObject.transform.localScale = 100f * Vector3.one;
			gameObject.transform.parent = SCR_HVRCamera.f_instance.transform.parent;
			return gameObject;
		}
	}
}
