using UnityEngine;

// turns the finger (mouse button 0) and the arrow keys into the direction player.update reads:
// x is screen left/right, z is screen down/up; zero when there is no new command
public class input
{
	public static Vector3 currentInput = Vector3.zero;
	public static bool inputLocked = false;
	public static bool showInputDebug = false;
	
	static bool fingerDown = false;
	static bool swiped = false;
	static Vector3 startPos;
	
	public static void setup(){
		currentInput = Vector3.zero;
		inputLocked = false;
		fingerDown = false;
	}
	
	public static Vector3 getInput(){
		Vector3 _input = currentInput;
		currentInput = Vector3.zero;
		if(inputLocked){
			_input = Vector3.zero;
		}
		return _input;
	}
	
	public static void updateOld(){
		if(inputLocked){
			currentInput = Vector3.zero;	//what the finger gave before play (re)started is dropped
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			currentInput = new Vector3(-1, 0, 0);
		}else if(Input.GetKeyDown(KeyCode.RightArrow)){
			currentInput = new Vector3(1, 0, 0);
		}else if(Input.GetKeyDown(KeyCode.UpArrow)){
			currentInput = new Vector3(0, 0, 1);
		}else if(Input.GetKeyDown(KeyCode.DownArrow)){
			currentInput = new Vector3(0, 0, -1);
		}
		
		settingsType settings = saveData.data.settings.getSettingsType();
		
		if(!Input.GetMouseButton(0)){
			//a tap that never became a swipe moves forward
			if(fingerDown && !swiped && !inputLocked && (settings & settingsType.fingerTap) > 0){
				currentInput = new Vector3(0, 0, 1);
			}
			fingerDown = false;
			inputLocked = false;
			return;
		}
		
		if(inputLocked){
			return;
		}
		
		Vector3 pos = Input.mousePosition;
		if(!fingerDown){
			fingerDown = true;
			swiped = false;
			startPos = pos;
			return;
		}
		
		//one direction a touch, or a new one each time the finger moves on while dragging
		if(swiped && (settings & settingsType.fingerDrag) <= 0){
			return;
		}
		
		Vector3 d = pos - startPos;
		if(Mathf.Max(Mathf.Abs(d.x), Mathf.Abs(d.y)) > settingsMenu.swipeSensitivity()){
			if(Mathf.Abs(d.x) > Mathf.Abs(d.y)){
				currentInput = new Vector3(Mathf.Sign(d.x), 0, 0);
			}else{
				currentInput = new Vector3(0, 0, Mathf.Sign(d.y));
			}
			swiped = true;
			startPos = pos;
		}
	}
}
