/*
 * Turns its object from Horizontal and Vertical input unless rotlock is set; ylock holds the pitch
 * at zero.
 */
using UnityEngine;

public class Rotating : MonoBehaviour
{
	public bool rotlock;
	public bool ylock;
	public float x,y;
	void Start()
	{
		ylock = true;
	}
    void Update()
	{
		if(!ylock)x -= Input.GetAxis("Vertical")/20;
		else x = 0;
		y += Input.GetAxis("Horizontal")/20;
		if(!rotlock)this.transform.eulerAngles = new Vector3 (x,y,0);
	}
}
