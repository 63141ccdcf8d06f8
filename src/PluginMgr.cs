/*
 * Bridges a Unity scene and a native Android plugin class. Start hands the plugin the running
 * activity, and the button handlers call its static methods. Results come back as messages sent by
 * name to the public handlers. A picked gallery file path is loaded by a coroutine into a sprite
 * shown on img. A purchase name either removes ads or adds hints through UserMng, and then runs
 * the delegate registered with SetDelegateInapp.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PluginMgr : MonoBehaviour {

	static PluginMgr _instance = null;
	public Text txt;
	public Image img;
	public TextAsset jsonData;
	public delegate void DelegateInapp();	// 화폐처림 충전해주는 부분에 대한 코르틴 설정해주럇 부테 외부 화폐충전 코드 OutterInapp();
	/// <summary>
	/// InAppPlusHint calls this after every purchase message, including unrecognised names. It is
	/// skipped while null.
	/// </summary>
	DelegateInapp delFunc;
	Sprite spGallery;	// 갤러리 이미지로 만든 스프라이트

	/// <summary>
	/// The first access searches the scene and caches the result. If no component exists, it logs
	/// an error and returns null.
	/// </summary>
	public static PluginMgr Instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(PluginMgr)) as PluginMgr;
				if(_instance == null)
				{
					Debug.LogError ("not UserMng Create");
				}
			}
			return _instance;
		}
	}

	void Start () {
		// Bridge with Native 

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		Jalnovio.CallStatic("InitPlugin", unity.GetStatic<AndroidJavaObject>("currentActivity"));
		
	}

	public void SetDelegateInapp(DelegateInapp _delfunc)	// 델러게이트 셋 함수
	{
		delFunc = _delfunc; 
	}

	public void OnInitPlugins(string msg) {
			Debug.Log("Init Plugins aar : " + msg);
			// txt must be assigned in the Inspector, or this line throws.
			txt.text = "Init Plugin Result : " + msg;		
	}

	public void onClick(){

		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		txt.text = Jalnovio.CallStatic<string>("getAppVersion");
		// viersionCheck

		string appVer = Jalnovio.CallStatic<string>("getAppVersion");
		string marketVer = Jalnovio.CallStatic<string>("getMarketVersionFast");

		Debug.Log ("appVer : " + appVer);
		Debug.Log ("marketVer : " + marketVer);
		

		// System.Version compares part by part, so market 1.10 beats app 1.9 and market 1.2.1
		// against app 1.2.0 gives 1, which opens the store. A string that isn't a dotted number
		// makes the constructor throw.
		if( new System.Version(marketVer).CompareTo(new System.Version(appVer)) > 0)	// marketVer > appVer
		{
			Application.OpenURL ("market://details?id=com.elvitec.monbck.google.kr");
		}
		else
		{
		}
	}

	public void onClickGallery(){

		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		// The returned path is handled by OnImageResult, which turns it into the displayed image.
		Jalnovio.CallStatic("OpenGallery");
	}

	public void onClickInAppTest()
	{
		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		Jalnovio.CallStatic("InAppTest");
	}
	
	/// <summary>
	/// These calls return nothing, so Unity learns of a purchase only through a message such as
	/// InAppPlusHint.
	/// </summary>
	public void onClickInApp01()
	{
		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		Jalnovio.CallStatic("InApp01");
	}

	public void onClickInApp02()
	{
		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		Jalnovio.CallStatic("InApp02");
	}

	public void onClickInApp03()
	{
		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		Jalnovio.CallStatic("InApp03");
	}

	public void onClickInApp04()
	{
		AndroidJavaClass Jalnovio = new AndroidJavaClass("com.example.mylibrary.UnityBinder");
		Jalnovio.CallStatic("InApp04");
	}

	IEnumerator LoadImage(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		
		if (www.isDone)
		{
			// www.texture makes a new texture on every read, so it is read once; the gallery image
			// shown before goes with its texture.
			Texture2D texture = www.texture;
			// This is null on the first image, so nothing is destroyed.
			if (spGallery != null)
			{
				Destroy(spGallery.texture);
				Destroy(spGallery);
			}
			// The rect covers the whole texture with its pivot at the bottom-left. SetNativeSize
			// then sizes img to the pixel size, so a 1080x1920 photo gives 1080x1920.
			spGallery = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
			img.sprite = spGallery;
			img.SetNativeSize();
		}
	}

	public void OnImageResult(string imagePath) {
		Debug.Log(imagePath);
		string url = "file://"+imagePath;
		StartCoroutine(LoadImage(url));
		// The label changes at once, before the coroutine finishes loading.
		txt.text =url;
		}

	public void InAppPlusHint(string strInappName)	//  Plus하는 strInappName을 SendMessage로 받아준다.
	{
		Debug.Log("InAppPlusHint"+ strInappName);
		 // Names must match exactly. In02, In03 and In04 add 5, 30 and 60 hints, and any other
		 // name changes nothing here.
		 if( strInappName == "In01" )
		{
			 Debug.Log("InAppPlusHint In01");
			// 광고 제거
			UserMng.Instance.DeleteAds();
		}
		 else if( strInappName == "In02" )
		{
			 Debug.Log("InAppPlusHint In02");
			UserMng.Instance.InappHintPlus(5);
		}
		 else if( strInappName == "In03" )
		{
			 Debug.Log("InAppPlusHint In03");
			UserMng.Instance.InappHintPlus(30);
		}
		else if( strInappName == "In04" )
		{
			 Debug.Log("InAppPlusHint In04");
			UserMng.Instance.InappHintPlus(60);
		}
		if( delFunc != null )
		{
			delFunc();	// 해당 외부 인앱 구매 할 부분에 대한
		}

	}

}
