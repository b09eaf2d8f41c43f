using UnityEngine;


/// <summary>
/// Start and Update are empty, so attaching this component changes nothing in the scene.
/// </summary>
public class Excel_Guide : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
