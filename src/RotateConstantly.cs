using UnityEngine;

public class RotateConstantly : MonoBehaviour {

	public float _x;
	public float _y;
	public float _z;

	// Use this for initialization
	void Start () 
	{
		// Rotates each nonzero axis by the same random start angle between 0 and 360 degrees.
		float _startDegrees = UnityEngine.Random.Range(0,2*Mathf.PI) * Mathf.Rad2Deg; //random startDegree from 0 to 360 degrees
		Vector3 v3_dir = new Vector3(_x != 0 ? 1 : 0, _y != 0 ? 1 : 0, _z != 0 ? 1 : 0); //keep values if they are 0 or 1 only
		transform.Rotate(v3_dir.x * _startDegrees, v3_dir.y * _startDegrees, v3_dir.z * _startDegrees); //set rotation randomly based on directionWanted
	}
	
	// Update is called once per frame
	void Update () 
	{
		// _x, _y and _z are in degrees per second.
		transform.Rotate(_x * Time.deltaTime, _y * Time.deltaTime, _z * Time.deltaTime); //rotate constantly to have a nice rotation
	}
}
