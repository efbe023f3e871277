/*
 * Two PlayMaker actions download pictures named in JSON strings kept in PlayerPrefs and report the
 * outcome through FSM events. WWWEvent loads one start-up ad picture, while WWWLobbyEvent loads
 * one image per lobby entry and builds a UI row for each. When there is something to load, each
 * starts a WWW request in OnEnter, polls it in OnUpdate until progress reaches 1, then puts the
 * texture in gameState.AdsTextures. If the JSON string equals the copy saved after the last full
 * network download, images are read back from PNG files in Application.persistentDataPath instead.
 * After a network download, the actions write those files and save that copy.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using HutongGames.PlayMaker;
using Procurios.Public;

namespace HutongGames.PlayMaker.Actions
{

	/// <summary>
	/// Loads the start-up ad; haveEvent in PlayerPrefs ends as 1 on success and 0 on each failure
	/// path.
	/// </summary>
	[ActionCategory("Web Player")]
	public class WWWEvent : ActionBase
	{
		[UIHint(UIHint.Variable)]
		[ActionSection("Results")]
		public FsmTexture storeTexture;

		[UIHint(UIHint.Variable)]
		[Tooltip("Error message if there was an error during the download.")]
		public FsmString errorString;

		[UIHint(UIHint.Variable)]
		[Tooltip("How far the download progressed (0-1).")]
		public FsmFloat progress;

		[ActionSection("Events")]
		[Tooltip("Event to send when the data has finished loading (progress = 1).")]
		public FsmEvent isDone;

		[Tooltip("Event to send if there was an error.")]
		public FsmEvent isError;

		/// <summary>
		/// True when the saved startUpAds string equals urlAdsLocal, so Ads.png on disk already
		/// holds this picture.
		/// </summary>
		bool isLocal;

		private WWW wwwObject;
		private string protocol;
		System.Collections.IDictionary urls;

		public override void Reset()
		{
			errorString = null;
			progress = null;
			isDone = null;
		}

		public override void OnEnter()
		{
			urls = JSON.JsonDecode (PlayerPrefs.GetString ("startUpAds")) as System.Collections.IDictionary;
			// An empty "pic" means there is no ad: the action fails before any request is made.
			if(urls["pic"].ToString() == string.Empty){
				PlayerPrefs.SetInt ("haveEvent", 0);
				Fsm.Event (isError);
				Finish ();
				return;
			}
			else {
				// Compares the raw JSON text, so any change in it, even only the link, leads to a
				// fresh download.
				if (PlayerPrefs.GetString ("startUpAds").Equals (PlayerPrefs.GetString ("urlAdsLocal"))) {
					isLocal = true;
				} else {
					isLocal = false;
				}
			}

			protocol = "file://";


			if (!isLocal) {
				urls = JSON.JsonDecode (PlayerPrefs.GetString ("startUpAds")) as System.Collections.IDictionary;
				if (urls == null) {
					Finish ();
				} else {
					// urlAdsLink is written only on this network path; on the cached path it keeps
					// the value saved by the earlier download.
					PlayerPrefs.SetString ("urlAdsLink",urls ["link"].ToString ());
					wwwObject = new WWW (urls ["pic"].ToString ());
				}
			} else {
				wwwObject = new WWW (protocol + Application.persistentDataPath + "/Ads.png");
			}
		}

		/// <summary>
		/// Runs each frame until Finish: a null request or an error fails at once, otherwise it
		/// waits for progress to equal exactly 1.
		/// </summary>
		public override void OnUpdate()
		{
			if (wwwObject == null)
			{
				errorString.Value = "WWW Object is Null!";
				PlayerPrefs.SetInt ("haveEvent", 0);
				Fsm.Event (isError);
				Finish ();
				return;
			}
			errorString.Value = wwwObject.error;
			if (!string.IsNullOrEmpty(wwwObject.error))
			{
				PlayerPrefs.SetInt ("haveEvent", 0);
				Fsm.Event(isError);
				Finish();
				return;
			}

			progress.Value = wwwObject.progress;

			if (!isLocal) {
				if (progress.Value.Equals (1.0f)) {
					gameState.AdsTextures = wwwObject.texture;
					storeTexture.Value = gameState.AdsTextures;
					errorString.Value = wwwObject.error;
			
					// Re-encodes the texture as PNG so that the next run with unchanged startUpAds
					// reads it from disk.
					byte[] bytes = wwwObject.texture.EncodeToPNG ();
					File.WriteAllBytes (Application.persistentDataPath + "/Ads.png", bytes);
					// Marked as cached only once Ads.png is saved, so a failed download is tried again.
					PlayerPrefs.SetString ("urlAdsLocal", PlayerPrefs.GetString ("startUpAds"));
					PlayerPrefs.SetInt ("haveEvent", 1);
					Fsm.Event (isDone);
					Finish ();
				}
			
			} else {
				if (progress.Value.Equals (1.0f)) {
					gameState.AdsTextures = wwwObject.texture;
					storeTexture.Value = gameState.AdsTextures;
					errorString.Value = wwwObject.error;
					PlayerPrefs.SetInt ("haveEvent", 1);
					Fsm.Event (isDone);
					Finish ();
				}
			}
		}
	}

	/// <summary>
	/// Uses the same request-polling pattern as WWWEvent, but images are fetched one entry at a
	/// time, each only after the previous one has finished.
	/// </summary>
	public class WWWLobbyEvent : ActionBase
	{
		public Texture2D TextureReview;
		public UITable tableEvent;
		public UIGrid gridEvent;
		public GameObject eventPrefab;
		public Transform eventParent;
		[UIHint(UIHint.Variable)]
		public FsmTexture storeTexture;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("Error message if there was an error during the download.")]
		public FsmString errorString;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("How far the download progressed (0-1).")]
		public FsmFloat progress;
		
		[ActionSection("Events")]
		[Tooltip("Event to send when the data has finished loading (progress = 1).")]
		public FsmEvent isDone;
		
		[Tooltip("Event to send if there was an error.")]
		public FsmEvent isError;

		bool isLocal;
		
		private WWW wwwObject;
		private string protocol;
		/// <summary>
		/// countEvent is the entry count; countLoad is the index of the entry being loaded and also
		/// names its PNG file.
		/// </summary>
		private int countEvent;
		private int countLoad;
		System.Collections.IList listEvents;
		
		public override void Reset()
		{
			errorString = null;
			progress = null;
			isDone = null;
		}

		/// <summary>
		/// Used when gameState.enableIAP is false: a single row with a fixed title and
		/// TextureReview replaces the downloaded list.
		/// </summary>
		void CreateEventReview(){
			Transform newEvent = (UnityEngine.Object.Instantiate(eventPrefab) as GameObject).transform;
			newEvent.SetParent(eventParent);
			newEvent.localScale = Vector3.one;
			newEvent.localPosition = Vector3.zero;
			newEvent.FindChild("Label - title").GetComponent<UILabel>().text = "Vương Quốc May Mắn";
			newEvent.FindChild("Sprite").GetComponent<UITexture>().mainTexture = TextureReview;
			tableEvent.Reposition ();
		}

		/// <summary>
		/// Reads listEvents[countLoad] and gameState.AdsTextures, so callers set the texture first
		/// and advance countLoad only afterwards.
		/// </summary>
		void CreateEvent(){
			Transform newEvent = (UnityEngine.Object.Instantiate(eventPrefab) as GameObject).transform;
			newEvent.SetParent(eventParent);
			newEvent.localScale = Vector3.one;
			newEvent.localPosition = Vector3.zero;
			System.Collections.IDictionary id = listEvents[countLoad] as System.Collections.IDictionary;
			// "code" is optional per entry; "web" and "title" are read without a check.
			if(id.Contains("code")){
				newEvent.FindChild("Label - code").GetComponent<UILabel>().text = id["code"].ToString();
			}

			newEvent.FindChild("Label - url").GetComponent<UILabel>().text = id["web"].ToString();
			newEvent.FindChild("Label - title").GetComponent<UILabel>().text = id["title"].ToString();
			newEvent.FindChild("Sprite").GetComponent<UITexture>().mainTexture = gameState.AdsTextures;
			tableEvent.Reposition ();
		}
		
		public override void OnEnter()
		{
			listEvents = JSON.JsonDecode (PlayerPrefs.GetString ("lobbyEvents")) as System.Collections.IList;
			countEvent = listEvents.Count;
			if(!gameState.enableIAP){
				CreateEventReview();
				Fsm.Event (isDone);
				Finish ();
			}
			else{
				countLoad = 0;
				if(listEvents.Count == 0){
					Fsm.Event(isError);
					Finish();
					return;
				}
				else{
					if (PlayerPrefs.GetString ("lobbyEvents").Equals (PlayerPrefs.GetString ("lobbyEventsLocal"))) {
						isLocal = true;
					} else {
						isLocal = false;
					}
				}
				
				protocol = "file://";
				
				
				if (!isLocal) {
					System.Collections.IDictionary id = listEvents[countLoad] as System.Collections.IDictionary;
					// Only the first image starts here; OnUpdate starts each following one.
					wwwObject = new WWW (id["image"].ToString());
				} else {
					wwwObject = new WWW (protocol + Application.persistentDataPath + "/Event"+countLoad+".png");
				}
			}
		}
		
		public override void OnUpdate()
		{
			if(!gameState.enableIAP){
				Fsm.Event (isDone);
				Finish ();
			}
			if (wwwObject == null)
			{
				errorString.Value = "WWW Object is Null!";
				Fsm.Event (isError);
				Finish ();
				return;
			}
			errorString.Value = wwwObject.error;
			if (!string.IsNullOrEmpty(wwwObject.error))
			{
				Fsm.Event(isError);
				Finish();
				return;
			}
			
			progress.Value = wwwObject.progress;
			
			if (!isLocal) {
				if (progress.Value.Equals (1.0f)) {
					gameState.AdsTextures = wwwObject.texture;
					storeTexture.Value = gameState.AdsTextures;
					errorString.Value = wwwObject.error;
					
					byte[] bytes = wwwObject.texture.EncodeToPNG ();
					// Saves as Event{index}.png, for example Event2.png for the third entry, which
					// is the name the cached path reads.
					File.WriteAllBytes (Application.persistentDataPath + "/Event"+countLoad+".png", bytes);
					CreateEvent ();
					countLoad ++;
					// With three entries, countLoad reaches 3 after the third row and 3 < 3 fails,
					// so the list is marked cached and the action ends.
					if(countLoad<countEvent){
						System.Collections.IDictionary id = listEvents[countLoad] as System.Collections.IDictionary;
						wwwObject = new WWW (id["image"].ToString());
					}
					else{
						// Marked as cached only once every banner is saved, so a failed download is
						// tried again.
						PlayerPrefs.SetString ("lobbyEventsLocal", PlayerPrefs.GetString ("lobbyEvents"));
						tableEvent.Reposition ();
						Fsm.Event (isDone);
						Finish ();
					}
				}
				
			} else {
				if (progress.Value.Equals (1.0f)) {
					gameState.AdsTextures = wwwObject.texture;
					storeTexture.Value = gameState.AdsTextures;
					errorString.Value = wwwObject.error;
					CreateEvent ();
					countLoad ++;
					if(countLoad<countEvent){
						wwwObject = new WWW (protocol + Application.persistentDataPath + "/Event"+countLoad+".png");
					}
					else{
						tableEvent.Reposition ();
						Fsm.Event (isDone);
						Finish ();
					}
				}
			}
		}
	}



}
