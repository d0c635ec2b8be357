// A stand-in for the outside touch-input component: each axis is the engine's virtual axis of that
// name, which the host example sets.
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public float GetAxis (string axisName) => Input.GetAxis (axisName);
}
