using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;


public class Server : MonoBehaviour {
    public delegate void DataRecived();
    public static event DataRecived OnDataRecived;
    public delegate void DataReciveFailed();
    public static event DataReciveFailed OnDataFailedToRecive;

    JObject _serverObject;
    public JObject ServerObject { get { return _serverObject; } }


    static Server _instance;
    public static Server instance
    {
        get
        {
            if (_instance == null)
            {
                // Needs a Server in the loaded scene; the first access keeps it alive across scene
                // loads.
                _instance = GameObject.FindObjectOfType<Server>();
                //Tell unity not to destroy this object when loading a new scene!
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    bool _isDataRecived;
    public bool HasServerData { get { return _isDataRecived; } }
    public string AppID,Sharetext;
    string ServerId;
    public string FBAppID;        
    public bool Ispro=true;
    void InitializeConstants()
    {
        AppID = "http://adserver.example/adserver/public/application/292";
        ServerId = "292";
        Ispro = false;
        FBAppID = "YOUR_FACEBOOK_APP_ID";       
    }

	void Awake () {
		// The first Server kept becomes the instance; later copies from reloaded scenes destroy
		// themselves.
		if (_instance == null) {
			//If i don't currently have a game control, make this the game control
			_instance = this;
			//Then make sure we dont destroy this gameObject between level loads
			DontDestroyOnLoad (this);
            _isDataRecived = false;
        }else if (this != _instance){
			//Destroy this, because we already have a game control and this is a second
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start () {
        // Runs after Awake, so these values replace any set in the inspector, including Ispro.
        InitializeConstants();
       WWW myWWW = new WWW("https://appdata.example/application/117");

        StartCoroutine(WaitForRequest(myWWW));
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Wait for download to complete
        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            _serverObject = JObject.Parse(www.text);         
            _isDataRecived = true;
            if (OnDataRecived != null)
                OnDataRecived();
            // Listeners are raised before the ad fields below are set, so handlers still see the
            // previous showcustomeAd and CustomeAdUrl. Convert.ToBoolean accepts only "True" or
            // "False" text here.
            AdManager.instance.showcustomeAd = System.Convert.ToBoolean(instance.ServerObject["parameters"]["showImage"].ToString());
            AdManager.instance.CustomeAdUrl = instance.ServerObject["parameters"]["imageUrl"].ToString();
        }
        else
        {
            _isDataRecived = false;
            if (OnDataFailedToRecive != null)
                OnDataFailedToRecive();
            Debug.Log("WWW Error: " + www.error);
        }      
    }

    /// <summary>
    /// ServerObject stays null until a load succeeds; check HasServerData first.
    /// </summary>
    public object GetValueForKey(string key,string position="parameters")
    {
        return ServerObject[position][key];
    }
    public object GetValueForKeyForPlacements(string key, string key2, string position = "placements")
    {
        return ServerObject[position][key][key2];
    }
    
}
