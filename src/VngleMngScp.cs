/*
 * Shows rewarded Vungle video ads and grants a hint when one is watched to completion. Start
 * initializes the SDK and subscribes a finish handler; a completed view adds one hint through
 * UserMng.InappHintPlus, which saves it, then shows the success animation and hides it again after
 * two seconds. ShowVideoVangle hides the prompt animation and starts playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VngleMngScp : MonoBehaviour {
	
	private static VngleMngScp _instance = null;

	public static VngleMngScp Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(VngleMngScp)) as VngleMngScp;

				if (_instance == null)
				{
					Debug.LogError("not UserMng Create");
					
					return null;
				}
			}
			return _instance;
		}
	}

	private List<string> placementIdList;
	private System.Action<AdFinishedEventArgs> onAdFinished;	// 해제할 수 있게 붙인 핸들러를 둔다
	public GameObject ApxHintGetAni;
	public GameObject ApxHintGetOKAni;

	// Use this for initialization
	void Start () {
		Vungle.init ("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);

		// The handler is attached once, in Start, after Vungle.init, and detached at OnDestroy.
		initializeEventHandlers ();
	}

	void OnDestroy () {
		// If Start never ran the field is null, and removing a null handler leaves the event
		// unchanged.
		Vungle.onAdFinishedEvent -= onAdFinished;
	}

	void initializeEventHandlers()
	{
		onAdFinished = (args) => 
		{
			Debug.Log("VunglAd finished - watched time:" + args.TimeWatched + ", total duration:" + args.TotalDuration +
				", was call to action clicked:" + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);

			// Views that are not completed grant nothing; only IsCompletedView triggers the
			// reward.
			if(args.IsCompletedView)
			{
				UserMng.Instance.InappHintPlus(1);
				ApxHintGetOKAni.SetActive(true);
				// The coroutine is started by name, so this string must match the method name
				// below.
				StartCoroutine("ATX_HintAniEndFunc");
			}
		};
		Vungle.onAdFinishedEvent += onAdFinished;
	}

	IEnumerator ATX_HintAniEndFunc() 
	{
		yield return new WaitForSeconds(2);
		ApxHintGetOKAni.SetActive(false);
	}

	void onAdStartEvent() 
	{
		Debug.Log("Vungle Start");
	}
	
	void onAdEndEvent() 
	{
		Debug.Log("Vungle End");
	}

	
	public void ShowVideoVangle()
	{
		ApxHintGetAni.SetActive (false);
		Vungle.playAd( false, string.Empty, 6 );
	}
}
