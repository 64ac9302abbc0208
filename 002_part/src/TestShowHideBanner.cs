using UnityEngine;

public class TestShowHideBanner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowBanner() 
    {
        // Searches the scene on every click and throws if no SampleAdManager exists.
        FindObjectOfType<SampleAdManager>().ShowBanner();
    }

    public void HideBanner() 
    {
        FindObjectOfType<SampleAdManager>().HideBanner();
    }
}
