using UnityEngine;

public class UnlockFPS : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Requests up to 120 frames per second. The platform and vSync settings can still cap the
        // actual rate.
        Application.targetFrameRate = 120;
	}
}
