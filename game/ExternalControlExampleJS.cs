using UnityEngine;

public class ExternalControlExampleJS : MonoBehaviour {
	
	[SerializeField]
	GameObject patha;
	
	[SerializeField]
	GameObject pathb;
	
	GameObject usePath;
	
	public void Start () {
	
		// Without patha, usePath stays null and OnGUI draws no buttons.
		if (patha == null)
			return;
	
		usePath = patha;
	}
	
	public void OnGUI () {
		
		if (usePath == null)
			return;
		
		if (GUILayout.Button("START"))
		    usePath.SendMessage("Play");
		
		
		if (GUILayout.Button("PAUSE"))
			usePath.SendMessage("Pause");
		
		if (GUILayout.Button("STOP"))
			usePath.SendMessage("Stop");
		
		if (GUILayout.Button("PLAY FROM HALFWAY"))
		{
			// Seek is sent before Play so playback starts from the halfway point rather than the
			// current position.
			usePath.SendMessage("Seek", 0.5f);
			usePath.SendMessage("Play");
		}
		
		if (GUILayout.Button("SWITCH"))
		{
			// The old path is stopped before switching so both movers never run at once; with no
			// pathb the switch stays on patha.
			usePath.SendMessage("Stop");
			if (usePath == patha && pathb != null)
				usePath = pathb;
			else
				usePath = patha;
			
			usePath.SendMessage("Play");
		}
		
		if (GUILayout.Button("REVERSE"))
			usePath.SendMessage("Reverse");
	}
}
