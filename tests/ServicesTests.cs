/*
 * Tests the rating panel and several small service components: coin and version labels, frame-rate
 * unlock, analytics and push start-up, and sharing. Most checks read UI state or the captured
 * console. Rating builds a panel with five star buttons, a submit button and a UI camera, then
 * loads and runs one frame. NewRun resets statics and the scene but keeps the prefs file, which is
 * how these tests count play sessions across runs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BundleFramework.Sharing;
using SelnetixGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : Session
{
    int callbacks;
    static readonly Color on = new Color(1, 1, 0, 1), off = new Color(0.5f, 0.5f, 0.5f, 1);

    RatingPanel Rating()
    {
        RatingPanel rating = Add<RatingPanel>("rating");
        rating.colorOn = on;
        rating.colorOff = off;
        rating.panel = new GameObject("panel");
        // The panel starts inactive, so a show is seen through activeInHierarchy.
        rating.panel.SetActive(false);
        rating.buttonGroup = new GameObject("stars");
        for (int i = 0; i < 5; i++)
        {
            // The stars are parented to buttonGroup in order; the tests expect the panel's buttons
            // list to follow that order, with index 4 as the fifth star.
            Button star = Add<Button>("star");
            star.gameObject.AddComponent<Image>();
            star.transform.parent = rating.buttonGroup.transform;
        }
        rating.submitButton = Add<Button>("submit");
        Add<UICamera>("camera");
        scene.Load();
        scene.Frame();
        return rating;
    }

    bool Showing(RatingPanel rating) => rating.panel.activeInHierarchy;

    [Fact]
    public void RatingPanelShowsOnTheThirdSessionOnceAndNeverAfterRating()
    {
        // Sessions one and two keep the panel hidden. The third shows it, disables the UI camera
        // and logs the show event.
        Assert.False(Showing(Rating()));
        NewRun();
        Assert.False(Showing(Rating()));
        NewRun();
        RatingPanel rating = Rating();
        Assert.True(Showing(rating));
        Assert.False(Object.FindObjectOfType<UICamera>().enabled);
        Assert.Contains("GameAnalytics: design event rate:show", log.ToString());
        // A new scene without NewRun keeps the statics, so it does not count as a session. The
        // stored count stays 3 and the panel stays hidden.
        scene = new Scene();
        Assert.False(Showing(Rating()));
        Assert.Equal(3, PlayerPrefs.GetInt("selnetix_rating_play_session_count", 0));
        // Cancelling marks rating done, so the next run neither shows the panel nor fails to log
        // "Rating is done."
        rating.CancelButtonClick();
        NewRun();
        Assert.False(Showing(Rating()));
        Assert.Contains("Rating is done.", log.ToString());
    }

    [Fact]
    public void Level5CompleteShowsOrCallsBackAtOnceWhenRatingIsDone()
    {
        RatingPanel rating = Rating();
        // While the panel shows, the callback waits. Cancelling hides it, calls back once and
        // re-enables the camera. Once rating is done, a later call calls back at once without
        // showing.
        rating.Level5CompleteShowIfNeeded(() => callbacks++);
        Assert.True(Showing(rating));
        Assert.Equal(0, callbacks);
        rating.CancelButtonClick();
        Assert.False(Showing(rating));
        Assert.Equal(1, callbacks);
        Assert.True(Object.FindObjectOfType<UICamera>().enabled);
        rating.Level5CompleteShowIfNeeded(() => callbacks++);
        Assert.False(Showing(rating));
        Assert.Equal(2, callbacks);
    }

    [Fact]
    public void StarsLightUpToThePressedOneAndEnableSubmit()
    {
        RatingPanel rating = Rating();
        rating.Show();
        Assert.False(rating.submitButton.interactable);
        // Pressing star 5 then star 3 lights only the first three, so each press sets the lit
        // count rather than adding to it.
        rating.buttons[4].onClick.Invoke();
        rating.buttons[2].onClick.Invoke();
        Assert.Equal(new[] { on, on, on, off, off }, rating.buttons.Select(b => b.GetComponent<Image>().color));
        Assert.True(rating.submitButton.interactable);
    }

    [Fact]
    public void SubmitWithFiveStarsOpensTheStorePageClosesASecondLaterAndOnlyOnce()
    {
        RatingPanel rating = Rating();
        rating.Level5CompleteShowIfNeeded(() => callbacks++);
        rating.buttons[4].onClick.Invoke();
        rating.SubmitButtonClick();
        // A second submit must neither reopen the store page nor log a second 5-star event.
        rating.SubmitButtonClick();
        Assert.Contains("Application.OpenURL: " + RatingPanel.url, log.ToString());
        Assert.Single(Regex.Matches(log.ToString(), "rate:submit:5star"));
        // The panel must close between 0.9 and 1.1 s after submit, and only then call back.
        scene.Run(0.9f);
        Assert.True(Showing(rating));
        Assert.Equal(0, callbacks);
        scene.Run(0.2f);
        Assert.False(Showing(rating));
        Assert.True(Object.FindObjectOfType<UICamera>().enabled);
        Assert.Equal(1, callbacks);
    }

    [Fact]
    public void SubmitWithFewerStarsOrOkayClosesAndCallsBack()
    {
        RatingPanel rating = Rating();
        rating.Level5CompleteShowIfNeeded(() => callbacks++);
        // Four stars (index 3) close the panel at once without opening the store.
        rating.buttons[3].onClick.Invoke();
        rating.SubmitButtonClick();
        Assert.False(Showing(rating));
        Assert.True(Object.FindObjectOfType<UICamera>().enabled);
        Assert.Equal(1, callbacks);
        Assert.DoesNotContain("OpenURL", log.ToString());
        rating.Show();
        rating.OkayThankYouClick();
        Assert.False(Showing(rating));
        Assert.Equal(2, callbacks);
    }

    [Fact]
    public void CoinsLabelFollowsTheTotal()
    {
        DisplayTotalCoins coins = Add<DisplayTotalCoins>();
        UILabel label = coins.gameObject.AddComponent<UILabel>();
        Scene.Set(coins, "label", label);
        // The label shows the total on load and follows a change on the next frame.
        DataManager.totalCoins = 7;
        scene.Load();
        Assert.Equal("7", label.text);
        DataManager.totalCoins = 9;
        scene.Frame();
        Assert.Equal("9", label.text);
    }

    [Fact]
    public void VersionLabelShowsTheBuildVersion()
    {
        UILabel label = Add<UILabel>();
        label.gameObject.AddComponent<VersionDisplay>();
        scene.Load();
        Assert.Equal("1.0.0", label.text);
    }

    [Fact]
    public void FrameRateIsUnlockedTo120()
    {
        Add<UnlockFPS>();
        scene.Load();
        scene.Frame();
        // After one frame the step is 1/120 s, which the test takes as the unlocked rate.
        Assert.Equal(1 / 120f, Time.deltaTime);
    }

    [Fact]
    public void AnalyticsIsInitialised()
    {
        Add<InitGA>();
        scene.Load();
        Assert.Contains("GameAnalytics: initialised", log.ToString());
    }

    [Fact]
    public void PushStartsWithItsAppIdHandlerAndInFocusNotification()
    {
        Add<OneSignalPushNotification>();
        scene.Load();
        scene.Frame();
        Assert.Contains("started app YOUR_ONESIGNAL_APP_ID, project YOUR_GOOGLE_PROJECT_NUMBER, opened-notification handler HandleNotificationOpened", log.ToString());
        Assert.Contains("in-focus display Notification", log.ToString());
    }

    [Fact]
    public void SharingGoesToTheShareSheet()
    {
        Add<NativeShareImpl>();
        scene.Load();
        // Title and text must reach the share output unchanged through the handler found in the
        // scene.
        Object.FindObjectOfType<SharingMB>().Handler.Share("Score", "12 goals");
        Assert.Contains("title \"Score\" and text \"12 goals\"", log.ToString());
    }
}
