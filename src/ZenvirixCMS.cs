/*
 * Connects the game to Android native code for ads, banners, server values and actions, and routes
 * scene changes through a loading scene. One instance is kept across scenes: Awake destroys later
 * copies, and Instance finds the kept one lazily. Each outgoing call reaches the current Android
 * activity by method name. Incoming handlers take one string, often split on '#', then store and
 * log a status text. InitializeLoading, ShowAdInLoading and AdDidWait share nextScene, nextAction
 * and nextShowAd, so an action can run before the stored scene loads, or the scene loads at once
 * when no ad is wanted or none can start.
 */
using System.Globalization;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds an Input component alongside this one when it is added in the editor.
/// </summary>
[RequireComponent(typeof(Input))]
public class ZenvirixCMS : MonoBehaviour
{

    /// <summary>
    /// Backing field for Instance, set by Awake or by the first lookup.
    /// </summary>
    private static ZenvirixCMS instance = null;
    /// <summary>
    /// True from an InitializeLoading call with showAd until the AdDidWait that loads the stored
    /// scene; AdDidWait does nothing while it is false.
    /// </summary>
    private bool nextShowAd;
    /// <summary>
    /// Last status message; a handler that sets none logs the previous one again.
    /// </summary>
    private string statusText;
    /// <summary>
    /// Set only through SetOptionID and SetFieldID, and read by the parameterless
    /// GetValueFromServer.
    /// </summary>
    private string optionID;
    private string fieldID;
    /// <summary>
    /// Static, so the flag outlives the instance; it is false until onCMSReady receives "true".
    /// </summary>
    public static bool cmsReady;
    /// <summary>
    /// Set by BannerAlert on "Ready" or "Unavailable"; other messages leave it as it was.
    /// </summary>
    public static bool bannerReady;

   
    /// <summary>
    /// Last placement id received by NativeAdsResults; empty until then.
    /// </summary>
    [HideInInspector]
    public string placementId = string.Empty;
    /// <summary>
    /// Scene to load after the loading scene; it is cleared after each load started from here.
    /// </summary>
    [HideInInspector]
    public string nextScene = string.Empty;
    private string nextAction = string.Empty;

	string unlockAllPrice="4.99$";
    /// <summary>
    /// When false, the singleton is not kept across scene loads, so a copy in a later scene can
    /// take over once this one is gone.
    /// </summary>
    public bool transferObjectsBetweenScenes = true;

    /// <summary>
    /// Lazily found with FindObjectOfType; returns null if no ZenvirixCMS is in the scene.
    /// </summary>
    public static ZenvirixCMS Instance
    { 
        get
        {
            // The result is cached, so later calls skip the search until the cached object is
            // destroyed, because a destroyed Unity object compares equal to null.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;
            }

            return instance;


        }
    }


    //###########################     INITIALIZATION        ##########################

    //important 
    //keep instance alive between scenes
    private void Awake()
    {
        // A copy in a later scene gives way to the one kept alive, before it takes the same name.
        if (instance != null && instance != this)
        {
            // Destroying the whole GameObject removes every component on it, not only this one.
            Destroy(gameObject);
            return;
        }
        // This also covers the case where Instance found this object before its Awake ran, since
        // then instance == this and the check above passes.
        instance = this;

        // The GameObject takes the class's name, whatever it was called in the scene.
        name = GetType().Name;

        if (transferObjectsBetweenScenes)
            DontDestroyOnLoad(gameObject);

    }
    private void Start()
    {
        // Asks the native side for a native ad placement once, on start.
        GetNativeAdPlacement();
    }

    /// <summary>
    /// Stores what should happen after the loading scene, then switches to it; for example,
    /// ("Level2", "Next", true) loads "loading", ShowAdInLoading then starts "Next", and AdDidWait
    /// loads "Level2".
    /// </summary>
    public void InitializeLoading(string scene,string action,bool showAd)
    {
        nextScene = scene;
        nextAction = action;
        nextShowAd = showAd;
        SceneManager.LoadScene("loading");
    }

    public void ShowAdInLoading()
    {
        // When an ad is wanted, the action starts and nextScene stays set for AdDidWait;
        // StartCMSAction calls AdDidWait itself if the native call fails.
        if (nextShowAd)
        {
            StartCMSAction(nextAction);

        }
        else
        {
            // LoadScene takes effect after the current frame, so clearing the fields right after
            // it does not cancel the load.
            SceneManager.LoadScene(nextScene);
            nextScene = string.Empty;
            nextAction = string.Empty;
        }
    }

    void Logger(string text)
    {
        Debug.Log(text);
    }
  


    //###########################     CALLBACKS        ##########################

    //callback after platform in Android is successfully initialized and ready to work
    private void onCMSReady(string msg)
    {

        // Only "true" and "false" are handled; any other message leaves cmsReady as it was and
        // logs the previous statusText.
        switch (msg)
        {

            case "true":
                cmsReady = true;               
                statusText = "CMS je inicijalizovan :)";
                break;


            case "false":
                statusText = "Doslo je do greske, CMS jos uvek nije inicijalizovan!";
                cmsReady = false;
                break;

        }

        Logger(statusText);

    }

    public void AdDidWait()
    {
        // Guarded by nextShowAd, so a repeated call, or one with no ad pending, loads nothing; the
        // flag is cleared before loading.
        if (nextShowAd)
        {
            nextShowAd = false;
            SceneManager.LoadScene(nextScene);
            nextScene = string.Empty;
            nextAction = string.Empty;
        }
    }
    public void TurnOffUserInteraction()
    {
        Logger("TurnOffUserInteraction");
        // Unlike the Android calls, this has no try, so any exception from Input reaches the
        // caller.
        Input.TurnOffUserInteraction();
    }

    public void TurnOnUserInteraction()
    {
        Logger("TurnOnUserInteraction");
        Input.TurnOnUserInteraction();
    }

    void ValueFromServer(string msg)
    {
        // Expected form is option#field#value; fewer than three parts throws
        // IndexOutOfRangeException, and any parts after the third are ignored.
        string[] messages = msg.Split('#');
        string option = messages[0];
        string field = messages[1];
        string value = messages[2];
        statusText = "Procitana vrednost za option:" + option + " i field:" + field + " sa servera je: " + value;

        switch (field)
        {
            case "dailyReward":

                break;

            case "facebookPostReward":
             
                break;

        }

        Logger(statusText);
    }
    void BannerAlert(string message)
    {

        // Any message besides "Ready" and "Unavailable" leaves bannerReady unchanged.
        switch (message)
        {

            case "Ready":
                statusText = "Banner ready!";
                bannerReady = true;
                break;


            case "Unavailable":
                statusText = "Banner unavailable!";
                bannerReady = false;
                break;
        }

        Logger(statusText);

    }
    void RewardFinished(string amount)
    {
        string message = string.Empty;

        // An empty amount leaves message empty, giving just "Reward finnished "; an amount of "50"
        // logs "Reward finnished Nagrade : 50".
        if (amount != string.Empty)
        {
            message = "Nagrade : " + amount;
        }

        statusText = "Reward finnished " + message;
        Logger(statusText);
    }

   


    void isActionLoadedResult(string fullMessage)
    {
        // prvo splituj fullMessage. prvi rez je ready(true)/NotReady(false). Drugi rez je actionName
        string[] words = fullMessage.Split('#');
        // Form is status#actionName, for example "Ready#reward"; a message without '#' throws
        // IndexOutOfRangeException at words[1].
        string message = words[0];
        string actionName = words[1];

        // The match is case-sensitive: only lower-case "reward" takes this branch, which then
        // starts the action named "Reward".
        if (actionName == "reward")
        {
            switch (message)
            {

                case "Ready":
                    // Goes through Instance, so the kept singleton makes the call; this branch
                    // sets no statusText, so the log below repeats the last one.
                    Instance.StartCMSAction("Reward");
                    break;

                case "NotReady":
                    break;
            }
        }
        else
        {
            switch (message)
            {

                case "Ready":
                    statusText = "Action sa imenom: " + actionName + " je dostupan";
                    break;

                case "NotReady":
                    statusText = "Action sa imenom: " + actionName + " nije dostupan";
                    break;
            }
        }

        Logger(statusText);



    }

    void CurrentTime(string date)
    {



        // The text must match day.month.four-digit-year and 24-hour time with seconds exactly;
        // anything else throws FormatException, and nothing here catches it.
        DateTime currentTime = DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        // DateTime.ToString uses the current culture, so the logged form can differ from the
        // received one.
        statusText = "Trenutno vreme na serveru je: " + currentTime.ToString();



        Logger(statusText);



    }

    public void NativeAdsResults(string placementId)
    {
         // The parameter shadows the field, so the field has to be named through this.
         this.placementId = placementId;

    }



    //Metode za komunikaciju sa Android-om

    public void GetNativeAdPlacement()
    {
        Logger("Pauzirano za native reklamu");

        // Each outgoing call catches every exception and logs it, so in the editor or on other
        // platforms these calls just log an error; StartCMSAction also loads a scene waiting for
        // an ad.
        try
        {
            // UnityPlayer.currentActivity is the running Android activity; each using block
            // disposes its Java reference after the call.
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("getNativeId");
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }

	public void ShareToAll(string destination)
	{
		Logger("Pauzirano za native reklamu");

		try
		{
			using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// The native method receives two strings: destination and an empty second
					// argument.
					ob.Call("ShareToAll", destination, string.Empty);
				}
			}
		}
		catch
		{
			Logger("Error Contacting Android!");
		}

	}

    public void PausedForAd()
    {
        Logger("Pauzirano za native reklamu");

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("pauseForNativeAd");
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }

    public void ShowBanner(string actionName)
    {
        statusText = "Kliknut je ShowBanner";
        Logger(statusText);

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Passes the action name to the native showBanner; the obsolete int overload
                    // calls it with no argument.
                    ob.Call("showBanner",actionName);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }


    public void HideBanner()
    {
        statusText = "Kliknut je HideBanner";
        Logger(statusText);

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("hideBanner");
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }

    public void GetCurrentTimeFromServer()
    {
        statusText = "Kliknuto je GetCurrentTimeFromServer";
        Logger(statusText);
        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("getCurrentTimeFromServer");
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }

    public void StartCMSAction(string actionName)
    {
        statusText = "Kliknut je StartCMSAction za " + actionName;
        Logger(statusText);
        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("startAction", actionName);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
            // No ad can start, so a scene waiting in loading for one is loaded now.
            AdDidWait();
        }

    }

    // metoda za pozivanje isActionLoaded na android(vraca true/false)
    public void IsActionLoaded(string actionName)
    {
        // A null actionName throws NullReferenceException here, before the try, so nothing reaches
        // Android.
        statusText = "Kliknut je isActionLoaded za ID " + actionName.ToString();
        Logger(statusText);
        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("isActionLoaded", actionName.ToString());
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }

  
    public void GetValueFromServer(string optionName, string valueName)
    {
        // A null optionName or valueName throws here, outside the try, before any native call.
        statusText = "Kliknut je GetValueFromServer sa optionName-om: : " + optionName.ToString() + " valueName-om: " + valueName.ToString();
        Logger(statusText);

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The native method is getValue, while the obsolete overloads call
                    // getValueFromServer.
                    ob.Call("getValue", optionName, valueName);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }


    [Obsolete]
    void VideoADAlert(string message)
    {
        switch (message)
        {

            case "Ready":
                statusText = "VIDEO IS READY";
                break;


            case "NotReady":
                statusText = "VIDEO IS NOT READY";
                // The second assignment wins, so "NotReady" logs "Video nije dostupan".
                statusText = "Video nije dostupan";
                break;

            case "Started":
                statusText = "VIDEO AD STARTED";

                break;

            case "Ended":
                statusText = "VIDEO AD ENDED";
                break;

            case "Reward":
                statusText = "Dobio si nagradu od XXX coin-a";
                break;

        }

        Logger(statusText);

    }

    [Obsolete]
    void InterstitialStatus(string fullMessage)
    {
        // prvo splituj fullMessage. prvi rez je ready(true)/NotReady(false). Drugi rez je actionName
        string[] words = fullMessage.Split('#');
        // Same status#actionName form as isActionLoadedResult, but the result is only logged, with
        // no reward handling.
        string message = words[0];
        string actionName = words[1];

        switch (message)
        {

            case "Ready":
                statusText = "Interstitial sa ID-jem: " + actionName + " je dostupan";
                break;

            case "NotReady":
                statusText = "Interstitial sa ID-jem: " + actionName + " nije dostupan";
                break;
        }

        Logger(statusText);



    }

    [Obsolete]
    void ReturnedValueFromServer(string msg)
    {
        // The order here is value#option#field, not the option#field#value that ValueFromServer
        // reads.
        string[] words = msg.Split('#');
        string value = words[0];
        string option = words[1];
        string field = words[2];

        // Only the listed option and field pairs set statusText; others leave it as it was, and
        // this handler logs nothing.
        switch (option)
        {

            case "10": // Application_Rewards
                switch (field)
                {
                    case "83":
                        statusText = "Procitana vrednost 1 sa servera je: " + value + " , za optionID: " + option + " , za fieldID: " + field;
                        break;

                    case "102":
                        statusText = "Procitana vrednost 2 sa servera je: " + value + " , za optionID: " + option + " , za fieldID: " + field;
                        break;
                }
                break;

            case "12": // Application_Rewards
                switch (field)
                {
                    case "100":
                        statusText = value + " , optionID: " + option + " , fieldID: " + field;
                        break;
                }
                break;


        }

    }

    [Obsolete]
    public void ShowBanner(int ID)
    {
        // This overload ignores ID and calls showBanner with no argument; statusText is set but
        // not logged.
        statusText = "Kliknut je ShowBanner";


        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("showBanner");
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }


    [Obsolete]
    public void SetOptionID(int option_ID)
    {
        // Stored as text for the parameterless GetValueFromServer, which needs both this and
        // SetFieldID called first.
        optionID = option_ID.ToString();
    }

    [Obsolete]
    public void SetFieldID(int field_ID)
    {
        fieldID = field_ID.ToString();
    }


    [Obsolete]
    public void ShowVideoAd(int ID)
    {
    }


    [Obsolete]
    public void IsVideoReady(int ID)
    {
        // As in the other obsolete calls, statusText is stored here but never logged.
        statusText = "Kliknut je isVideoReady za ID " + ID.ToString();
        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("isVideoReady", ID.ToString());  // vraca true/false
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }



    [Obsolete]
    public void IsInterstitialReady(int ID)
    {
        statusText = "Kliknut je IsInterstitialReady za ID " + ID.ToString();
        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("IsInterstitialReady", ID.ToString());  // vraca true/false
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }


    [Obsolete]
    public void GetValueFromServerWithValues(int option_ID, int field_ID)
    {
        statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + option_ID.ToString() + " , i fieldID-jem: " + field_ID.ToString();

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("getValueFromServer", option_ID.ToString(), field_ID.ToString());
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }

    [Obsolete]
    public void GetValueFromServer()
    {
        // If SetOptionID or SetFieldID was never called, that field is null and this line throws
        // NullReferenceException outside the try.
        statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + optionID.ToString() + " , i fieldID-jem: " + fieldID.ToString();

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("getValueFromServer", optionID.ToString(), fieldID.ToString());
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }


    [Obsolete]
    public void ShowZenvirixCMSInterstial(int ID)
    {
        statusText = "Kliknut je ShowInterstial/VideoAd sa ID-jem: " + ID.ToString();

        //Pomocna metoda. U nju ide ID Interstesial(INT) ili Videa(VIDEO) iz CMS-a. Ta metoda proveri da li je INT/VIDEO spreman 
        //i po potrebi prikazuje Ad.

        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                //zajednice za interstesial i video
                using (AndroidJavaObject ob = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    ob.Call("ShowZenvirixCMSInterstitial", ID.ToString());
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }

    }





    public void PriceInApp(string message)
    {
    }




    public void InAppPurchased(string message)
    {
        // The product names compared below match those BuyUnlockAll and BuyRemoveAds pass, and the
        // comparison is case-sensitive.
        Debug.Log("InAppPurchased: " + message);

        if (message == "unlockAll")
        {
        }
        else if (message == "RemoveAds")
        {
        }
       
    }





	//Reklamiranje na native oglasima
public void ShowAd(string akcija)

    {

		// Forwards through Instance, so the kept singleton starts the action even when this is
		// called on another copy.
		Instance.StartCMSAction(akcija);

    }



    //PURCHASING

    public void Buy(string product)
    {
    }

    /// <summary>
    /// Each wrapper fixes one product name, giving a parameterless entry point for each product.
    /// </summary>
    public void BuyUnlockAll() { Buy("unlockAll"); }
    public void BuyRemoveAds() { Buy("RemoveAds"); }
    public void Restore() { Buy("Restore"); }







}
