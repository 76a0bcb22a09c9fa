using System.IO;
using UnityEngine;

public class Cmh : MonoBehaviour
{
	public string	folder = "ScreenshotFolder";
	public int		frameRate = 1;
	public bool snap;
	private float timecheck;
	// An example of the screenshot capturing from Unity.
	// Creates a screenshot every two seconds while snapping is on.

	void Start ()
	{
		// Safe to run when the folder already exists; the call only creates what is missing.
		Directory.CreateDirectory (folder);
	}

	void Update ()
	{
		// Captures every 2 seconds of play time while snap is on; the file name uses the frame
		// count, zero-padded to four digits.
		if (snap == true) {
			timecheck = timecheck + Time.deltaTime;
			if (timecheck >= 2.0f) {
				timecheck = 0f;
				// Append filename to folder name (format is '0005 shot.png"')

				string name = string.Format ("{0}/{1:D04} shot.png", folder, Time.frameCount);

				// Capture the screenshot to the specified file.
				ScreenCapture.CaptureScreenshot (name);
			}
		}
	}
}
