/*
 * Runs a menu state machine keyed by the State string ("Menu", "Settings", "Running", "Paused",
 * "Reset", "Game Over") and steers the Rotating component on Rot. Update counts down the intro
 * timer and switches between Running and Paused on Escape. OnGUI plays a fade-and-spin intro while
 * the timer is above 3. After that it draws the controls for the current state and sets rotlock
 * and the cursor lock. The locky toggle in Settings is copied into Rotating.ylock on every frame.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour
{
	public bool gameover;
	public GameObject Rot;
	public Material Tetristex;
	public Texture Starttex;
	public Texture Exittex;
	public Texture Settingstex;
	public Texture TMCModetex;
	public Texture Soundontex;
	public Texture Soundofftex;
	public Texture Play;
	public Texture Reset;
	public Texture Ylock;
	public Texture2D Cursore;
	public float start;
	public string State;
	private float vel;
	public bool sound;
	public bool TMC;
	public Font V;
	public bool locky;
	public GUIStyle textstyle;
	void Start()
	{
		// A seven-second intro countdown: OnGUI fades the logo between 5 and 3, draws nothing
		// between 3 and 2, and shows the menu at 2 or below.
		start = 7;
		State = "Menu";
		textstyle.font = V;
		Cursor.SetCursor(Cursore, Vector2.zero, CursorMode.Auto);
	}
    void Update()
    {
		if(start>0)start-=Time.deltaTime;
		// The else matters: without it, a press in Paused would switch to Running and then
		// straight back to Paused in the same frame.
		if(State=="Paused" && Input.GetKeyDown(KeyCode.Escape)) State="Running";
		else if(State=="Running" && Input.GetKeyDown(KeyCode.Escape)) State="Paused";
        if(locky) Rot.GetComponent<Rotating>().ylock = true;
		else Rot.GetComponent<Rotating>().ylock = false;
    }
	void OnGUI()
	{
		float halfwidth = Screen.width/2;
		float halfheight = Screen.height/2;
		float width = Screen.width;
		float height = Screen.height;
		if(start>3)
		{
			// Map(start,5,3,1,0) gives alpha 1 at 5, 0.5 at 4 and 0 at 3. The value is not
			// clamped, so a start of 7 gives 2.
			Tetristex.color = new Color(1,1,1,Map(start,5,3,1,0));
			Rot.GetComponent<Rotating>().rotlock = true;
			// Eases the yaw toward 360 over about 2 seconds at up to 125 degrees per second; vel
			// carries the damping speed between calls.
			Rot.transform.eulerAngles = new Vector3(0,Mathf.SmoothDamp(Rot.transform.eulerAngles.y, 360, ref vel, 2, 125),0);
		}
		else if(start<=2)
		{
		if (State == "Menu")
		{
			Rot.GetComponent<Rotating>().rotlock = true;
			Cursor.lockState = CursorLockMode.None; 
			Rot.transform.Rotate(new Vector3(0,-Time.deltaTime*10,0));
			// The button is centred on screen and is one fifth of the screen's width and height.
			if (GUI.Button(new Rect(halfwidth - width/5/2,halfheight - height/5/2, width/5, height/5), Starttex, GUIStyle.none))
			{
				State = "Running";
				// The stored x and y are cleared as well, otherwise Rotating would snap back to
				// its accumulated angles once rotlock is released.
				Rot.transform.eulerAngles = Vector3.zero;
				Rot.GetComponent<Rotating>().x = 0;
				Rot.GetComponent<Rotating>().y = 0;
			}
			if (GUI.Button(new Rect(halfwidth - width/10/2, halfheight - height/10/2+height/8, width/10, height/10), Settingstex, GUIStyle.none))
			{
				State = "Settings";
			}
			if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
		}
		if (State == "Settings")
		{
			Rot.GetComponent<Rotating>().rotlock = true;
			Rot.transform.Rotate(new Vector3(0,-Time.deltaTime*10,0));
			Texture boton;
			if(sound == true) boton = Soundontex;
			else boton = Soundofftex;
			if (GUI.Button(new Rect(halfwidth - width/6/2,halfheight - height/6/2 - height/10, width/6, height/8), Exittex, GUIStyle.none))
			{
				State = "Menu";
			}
			sound = GUI.Toggle(new Rect(halfwidth - width/6/2,halfheight - height/8/2 +height*0, width/6, height/8), sound, boton, GUIStyle.none);
			TMC = GUI.Toggle(new Rect(halfwidth - width/6/2,halfheight - height/8/2+height/4, width/6, height/8), TMC, TMCModetex, GUIStyle.none);
			locky  = GUI.Toggle(new Rect(halfwidth - width/6/2,halfheight - height/8/2+height/8, width/6, height/8), locky, Ylock, GUIStyle.none);
			Cursor.lockState = CursorLockMode.None; 
		}
		if (State == "Running")
		{
			Rot.GetComponent<Rotating>().rotlock = false;
			Cursor.lockState = CursorLockMode.Locked; 
		}
		if (State == "Paused")
		{
			Rot.GetComponent<Rotating>().rotlock = true;
			Rot.transform.Rotate(new Vector3(0,-Time.deltaTime*10,0));
			Cursor.lockState = CursorLockMode.None;
			GUI.Label(new Rect(halfwidth-width/10/2,halfheight - height/10/2 + height/7, width/10, height/10),TetrisScript.score.ToString());
			if (GUI.Button(new Rect(halfwidth - width/10/2, halfheight - height/10/2+height/8, width/10, height/10), Exittex, GUIStyle.none))
			{
				State = "Reset";
			}
		}
		if (State == "Reset")
		{
			Rot.transform.Rotate(new Vector3(0,-Time.deltaTime*10,0));
			// Stays in Reset until no object tagged "Piece" is left, then goes back to Menu.
			if (!GameObject.FindGameObjectWithTag("Piece")) State="Menu";
		}
		if (State == "Game Over")
		{
			Rot.GetComponent<Rotating>().rotlock = true;
			Rot.transform.Rotate(new Vector3(0,-Time.deltaTime*10,0));
			Cursor.lockState = CursorLockMode.None; 
			if (GUI.Button(new Rect(halfwidth - width/10/2, halfheight - height/10/2+height/8, width/10, height/10), Exittex, GUIStyle.none))
			{
				State = "Reset";
			}
		}
		}
	}
	/// <summary>
	/// Maps value linearly from [fromLow, fromHigh] onto [toLow, toHigh] without clamping; if
	/// fromHigh equals fromLow it divides by zero.
	/// </summary>
	private float Map(float value, float fromLow, float fromHigh, float toLow, float toHigh)
	{
		return (value - fromLow) * (toHigh - toLow) / (fromHigh - fromLow) + toLow;
	}
}
