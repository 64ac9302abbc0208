// The start: builds one scene holding every behaviour of the game, loads it as the engine does,
// runs its frames, presses what a player would press and prints what comes back.
// Usage: dotnet run --project example [prefs file]; each run is one play session.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using BundleFramework.IAP;
using BundleFramework.Sharing;
using SelnetixGames;
using static System.Console;

// The prefs file outlasts the run, so what one session stores is read back by the next; pass a new
// path to start as a first session.
PlayerPrefs.path = args.Length > 0 ? args[0] : "PlayerPrefs.txt";
DataManager.totalCoins = 250;
Advertisement.Initialize("YOUR_UNITY_GAME_ID");

// Must come before any GameObject: the constructor makes this the active scene that new objects
// join, and it resets Time.time to 0.
Scene scene = new Scene();
// A null parent leaves the object at the root, because parent?.transform passes null to the parent
// setter.
GameObject Child(string name, GameObject parent)
{
    GameObject child = new GameObject(name);
    child.transform.parent = parent?.transform;
    return child;
}

// Effects
SM_moveThis mover = Child("mover", null).AddComponent<SM_moveThis>();
SM_rotateThis spinner = Child("spinner", null).AddComponent<SM_rotateThis>();
SM_randomRotation turned = Child("random rotation", null).AddComponent<SM_randomRotation>();
// The mover is a child of "box", so its localPosition is measured from the box; the frame loop
// compares it with xDim.
SM_randoMMoveInBox boxMover = Child("box mover", Child("box", null)).AddComponent<SM_randoMMoveInBox>();
boxMover.speedDeviation = 0.5f;
GameObject trailObject = Child("trail", null);
SM_trailFade trail = trailObject.AddComponent<SM_trailFade>();
// The trail script needs a Renderer on its own object; the loop below samples that material's
// _TintColor alpha.
trail.thisTrail = trailObject.AddComponent<Renderer>();
Child("timed", null).AddComponent<SM_destroyThisTimed>();
Child("timed too", null).AddComponent<destroyThisTimed>();

// Game services
GameObject services = Child("services", null);
// These services share one GameObject because UnityRewardVideoAdImpl looks up UnityAdImpl with
// GetComponent on its own object.
services.AddComponent<SampleAdManager>();
services.AddComponent<AdmobBannerImpl>();
services.AddComponent<UnityAdImpl>();
services.AddComponent<UnityRewardVideoAdImpl>();
TestShowHideBanner bannerTest = services.AddComponent<TestShowHideBanner>();
Button showBanner = Child("show banner", null).AddComponent<Button>();
showBanner.onClick.AddListener(bannerTest.ShowBanner);
Button hideBanner = Child("hide banner", null).AddComponent<Button>();
hideBanner.onClick.AddListener(bannerTest.HideBanner);
services.AddComponent<UnityIAPImpl>();
services.AddComponent<UnlockFPS>();
services.AddComponent<InitGA>();
services.AddComponent<OneSignalPushNotification>();
services.AddComponent<NativeShareImpl>();
Child("ui camera", null).AddComponent<UICamera>();
GameObject coins = Child("coins", null);
// Fills DisplayTotalCoins's serialized "label" field as the scene loader would; Set throws if the
// class has no such serialized field.
Scene.Set(coins.AddComponent<DisplayTotalCoins>(), "label", coins.AddComponent<UILabel>());
GameObject version = Child("version", null);
version.AddComponent<UILabel>();
version.AddComponent<VersionDisplay>();

// Rating panel
RatingPanel rating = Child("rating", null).AddComponent<RatingPanel>();
rating.colorOn = new Color(1, 0.8f, 0, 1);
rating.colorOff = new Color(0.5f, 0.5f, 0.5f, 1);
rating.panel = Child("panel", rating.gameObject);
// While the panel is inactive, its stars and submit button are inactive in the hierarchy too, so
// Load skips them; because every Frame calls Load, they are woken once the panel is shown.
rating.panel.SetActive(false);
rating.buttonGroup = Child("stars", rating.panel);
// Five stars, each with a Button and an Image; buttons[4] below presses the fifth.
for (int i = 1; i <= 5; i++)
{
    GameObject star = Child("star " + i, rating.buttonGroup);
    star.AddComponent<Button>();
    star.AddComponent<Image>();
}
rating.submitButton = Child("submit", rating.panel).AddComponent<Button>();
rating.submitButton.onClick.AddListener(rating.SubmitButtonClick);

WriteLine("-- load");
// Runs Awake and OnEnable on every active behaviour before the first frame, as a scene load does.
scene.Load();
WriteLine("-- frames");
float maxBox = 0, gone = 0, goneToo = 0;
string alphas = "";
// Each frame advances 1/targetFrameRate seconds (1/60 while unset), so the number of frames in
// these 6 s follows whatever frame rate the scripts set.
while (Time.time < 6)
{
    scene.Frame();
    Vector3 p = boxMover.transform.localPosition;
    // Keeps the largest absolute coordinate the box mover reached on any axis.
    maxBox = new[] { maxBox, Mathf.Abs(p.x), Mathf.Abs(p.y), Mathf.Abs(p.z) }.Max();
    // Time * 20 counts twentieths of a second, so one sample is taken on the first frame of each
    // new 0.05 s step, about 40 samples in the first 2 s.
    if (Time.time < 2 && (int)(Time.time * 20) > (int)((Time.time - Time.deltaTime) * 20))
        alphas += $" {Time.time:F2}s:{trail.thisTrail.material.GetColor("_TintColor").a:F2}";
    // The zero check records only the first frame on which the object is gone; FindObjectOfType
    // returns null once Frame has dropped the destroyed object.
    if (gone == 0 && Object.FindObjectOfType<SM_destroyThisTimed>() == null)
        gone = Time.time;
    if (goneToo == 0 && Object.FindObjectOfType<destroyThisTimed>() == null)
        goneToo = Time.time;
    // Frames lie deltaTime apart, so only the frame within half a step of 1 s prints.
    if (Mathf.Abs(Time.time - 1) < Time.deltaTime / 2)
    {
        WriteLine($"after {Time.time:F2}s at {Application.targetFrameRate} fps (rotations as quaternions x, y, z, w):");
        WriteLine($"  mover position {mover.transform.localPosition}");
        WriteLine($"  spinner rotation {spinner.transform.rotation}");
        WriteLine($"  random rotation {turned.transform.rotation}");
        WriteLine($"  box mover position {boxMover.transform.localPosition}");
    }
}
WriteLine($"box mover's farthest from the box centre in 6s: {maxBox:F3} (walls at {boxMover.xDim})");
WriteLine("trail alpha:" + alphas);
WriteLine($"SM_destroyThisTimed gone at {gone:F2}s, destroyThisTimed gone at {goneToo:F2}s");

WriteLine("-- banner, through TestShowHideBanner's buttons");
showBanner.onClick.Invoke();
scene.Frame();
showBanner.onClick.Invoke();
scene.Frame();
hideBanner.onClick.Invoke();
scene.Frame();

WriteLine("-- interstitial and reward video, through SampleAdManager");
SampleAdManager ads = Object.FindObjectOfType<SampleAdManager>();
ads.FetchAD();
ads.ShowAD();
ads.ShowRewardVideo();

WriteLine("-- store screen, through IAPHandlerMB.Handler");
IIAPHandler store = Object.FindObjectOfType<IAPHandlerMB>().Handler;
store.OnPurchaseSuccessful += (sender, e) => WriteLine("event: OnPurchaseSuccessful " + e.StoreItemID);
store.OnPurchaseFailure += (sender, e) => WriteLine("event: OnPurchaseFailure");
store.OnRestoreSuccessful += (sender, e) => WriteLine("event: OnRestoreSuccessful");
store.OnRestoreFailure += (sender, e) => WriteLine("event: OnRestoreFailure");
foreach (Enums.InAppPurchasesID id in System.Enum.GetValues<Enums.InAppPurchasesID>())
    WriteLine($"{IAPUtil.GetItemCode(id)}: {store.GetLocalizedPriceString(id)}");
store.PurchaseStoreItem(Enums.InAppPurchasesID.buygold_099);
store.RestorePurchases();
scene.Frame();

WriteLine("-- rating panel");
WriteLine("rating panel showing: " + rating.panel.activeInHierarchy);
// The presses run only when the panel came up during the frames.
if (rating.panel.activeInHierarchy)
{
    rating.buttons[4].onClick.Invoke();
    // Counts the stars whose Image colour equals colorOn; Color's default Equals compares r, g, b
    // and a field by field.
    WriteLine($"stars lit: {rating.buttons.Count(b => b.GetComponent<Image>().color.Equals(rating.colorOn))}, submit enabled: {rating.submitButton.interactable}");
    rating.submitButton.onClick.Invoke();
    // Runs 1.1 s of frames, past any one-second wait that the submit started.
    scene.Run(1.1f);
    WriteLine("rating panel showing a second after submit: " + rating.panel.activeInHierarchy);
}

WriteLine("-- labels, frame rate and sharing");
WriteLine("coins label: " + coins.GetComponent<UILabel>().text);
// The label changes only if DisplayTotalCoins rereads the total on a later frame, which the next
// Frame call gives it.
DataManager.totalCoins += 50;
scene.Frame();
WriteLine("coins label after 50 more coins: " + coins.GetComponent<UILabel>().text);
WriteLine("version label: " + version.GetComponent<UILabel>().text);
WriteLine("target frame rate: " + Application.targetFrameRate);
Object.FindObjectOfType<SharingMB>().Handler.Share("My score", "I saved 12 goals!");
