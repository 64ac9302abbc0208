/*
 * Runs a one-time star-rating panel. It opens on the third or later launch, or when a caller asks
 * after level 5. Stars are chosen by clicking, and submitting five stars opens the store page. A
 * persisted flag stops any further prompts once the player submits or cancels. Every close path
 * re-enables the UICamera that Show disabled and invokes the stored callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RatingPanel : MonoBehaviour
{
    #region Constants

    public const string url = "market://details?id=com.selnetixgames.supergoalkeeper.android.googleplay&referrer=utm_source%3DratingPanel";

    #endregion

    #region Properties

    public GameObject panel;
    public GameObject buttonGroup;
    public Color colorOn;
    public Color colorOff;

    public Button submitButton;
    /// <summary>
    /// Blocks both star changes and repeated submits once a rating is sent. It is cleared only by
    /// Reset when the panel is shown again.
    /// </summary>
    bool isSubmitted;

    [Header ("Auto-acquired")]
    public Button[] buttons;

    [Header("Debug View")]
    [SerializeField]
	int howManyStar;

    #endregion
	public delegate void OnRatingDoneHandler();
    public static RatingPanel Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType<RatingPanel>();
            }
            return instance_;
        }
    }

	private bool isRatedAlready() {
        return PlayerPrefs.GetInt("selnetix_rating_done", 0) == 1;
	}

	private void SetRatingDone() {
        PlayerPrefs.SetInt("selnetix_rating_done", 1);
	}

	/// <summary>
	/// The flag is static, so the launch counter increases only once per app run, however many
	/// times the scene loads.
	/// </summary>
	private static bool alreadyAccountedForThisPlaySession;
	private void ThirdPlaySessionShowIfNeeded() {
		if(isRatedAlready()) {
			Debug.Log("Rating is done. No need to ask for rating again.");
			return;
		}

		if(!alreadyAccountedForThisPlaySession) {
			alreadyAccountedForThisPlaySession = true;
            // For example, stored counts of 0, 1 and 2 become 1, 2 and 3 on three launches, so the
            // panel opens on the third launch and on every later one until a rating is done.
            int playSessionCount = PlayerPrefs.GetInt("selnetix_rating_play_session_count", 0) + 1;
            PlayerPrefs.SetInt("selnetix_rating_play_session_count", playSessionCount);

			if(playSessionCount >= 3) {
				Show();
			}
			Debug.Log("Rating::PlaySessionCount: " + playSessionCount);
		}
	}
    OnRatingDoneHandler onRatingDone;

	/// <summary>
	/// The callback is stored first so that the close handlers can call it. If rating is already
	/// done, it runs at once and the panel never opens.
	/// </summary>
	public void Level5CompleteShowIfNeeded(OnRatingDoneHandler callback) {
        onRatingDone = callback;
		if(isRatedAlready()) {
			Debug.Log("Rating is done. No need to ask for rating again.");
            HandleCallbackIfNeeded();
			return;
		}
		Show();
	}


	#region Star Regulation

	void Reset() {
		howManyStar = 0;
		for(int i = 0, l = buttons.Length; i < l; i++) {
			Button b = buttons[i];
			b.GetComponent<Image>().color = colorOff;
		}

		submitButton.interactable = false;
		isSubmitted = false;
	}

	#endregion

	void Awake()
	{
		buttons = buttonGroup.GetComponentsInChildren<Button>(true);
		for (int i = 0, l = buttons.Length; i < l; i++ ) {
			Button b = buttons[i];
			// The loop index is copied because a lambda capturing i directly would see its final
			// value, which equals buttons.Length.
			int currentIndex = i;
			b.onClick.AddListener(() =>
			{
				ClickButton(currentIndex);
			});
		}
	}

	void Start() {
		ThirdPlaySessionShowIfNeeded();
	}

	/// <summary>
	/// For example, index 2 sets the count to three stars, colours buttons 0 to 2 on and the rest
	/// off, and enables submit.
	/// </summary>
	void ClickButton(int index) {
		if(isSubmitted) {
			return;
		}

		howManyStar = index + 1;

		int l = buttons.Length;
		for( int j = 0; j <= index; j++) {
			Button b = buttons[j];
			b.GetComponent<Image>().color = colorOn;
		}

		for( int j = index + 1; j < l; j++) {
			Button b = buttons[j];
			b.GetComponent<Image>().color = colorOff;
		}

		submitButton.interactable = true;
    }

    void HandleCallbackIfNeeded()
    {
        if (onRatingDone != null)
        {
            onRatingDone();
        }
    }

	// ==================

	public void SubmitButtonClick()
	{
		if(isSubmitted) {
			return;
		}

		isSubmitted = true;
		// Sends an event named like "rate:submit:4star".
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("rate:submit:" + howManyStar + "star");

		if(howManyStar >= 5)
		{
			Debug.Log("Url is opened");
			Application.OpenURL(url);

			// At five stars, the panel stays open for one real-time second, unaffected by
			// timeScale, before closing.
			StartCoroutine(ShowThankYouPanelSoon());
		}
		else
		{
			panel.SetActive(false);

			UICamera cam = GameObject.FindObjectOfType<UICamera>();
			if(cam != null) {
				cam.enabled = true;
			}
            HandleCallbackIfNeeded();
		}

		// Reached for every star count, so any submitted rating ends all future prompts.
		SetRatingDone();
	}


	public void CancelButtonClick()
	{
		SetRatingDone();
		panel.SetActive(false);

		UICamera cam = GameObject.FindObjectOfType<UICamera>();
		if(cam != null) {
			cam.enabled = true;
		}

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("rate:cancelButtonClick");
        HandleCallbackIfNeeded();
        
	}

	public void OkayThankYouClick() 
	{
        panel.SetActive(false);
        HandleCallbackIfNeeded();
	}

	IEnumerator ShowThankYouPanelSoon()
	{
		yield return new WaitForSecondsRealtime(1.0f);
		panel.SetActive(false);

		UICamera cam = GameObject.FindObjectOfType<UICamera>();
		if(cam != null) {
			cam.enabled = true;
		}
		HandleCallbackIfNeeded();
	}

	/// <summary>
	/// Clears the previous stars, then disables the UICamera so input is not handled while the
	/// panel is up.
	/// </summary>
	public void Show() {
        Reset();
		panel.SetActive(true);
		UICamera cam = GameObject.FindObjectOfType<UICamera>();
		if(cam != null) {
			cam.enabled = false;
		}

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("rate:show");
	}

	#region private

	static RatingPanel instance_ = null;

	#endregion
}
