using UnityEngine;

// The client-side (local) tutorial progress.
public partial class ExternalData
{
	// Index of the local tutorial step, kept on the device.
	public int localTutorialStep
	{
		get { return PlayerPrefs.GetInt("LocalTutorialStep", 0); }
		set
{ PlayerPrefs.SetInt("LocalTutorialStep", value); }
	}

	public void NextLocalTutorial()
	{
		localTutorialStep++;
	}
}
