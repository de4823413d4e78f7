/*
 * Calls HookBridge.Share once when the component starts.
 */
using UnityEngine;

public class PluginController : MonoBehaviour {

	public GUIText texto;

	void Start () {
		HookBridge.Share ();
	}
	
	void Update () {
	}
}
