/*
 * Downloads bonus table images one after another into gameState.BonusTextures[0..10]. OnEnter
 * decodes a JSON map stored in PlayerPrefs under payTableUrl, whose keys are ConvertRoomIdToWS(n)
 * as strings for n = 1..11, and starts the first download. OnUpdate polls the current WWW every
 * frame, and when progress reaches 1 it stores that texture and starts the next. Any download
 * error finishes the action with isError, and the eleventh image ends it with isDone.
 */
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Web Player")]
	[Tooltip("Gets data from a url and store it in variables. See Unity WWW docs for more details.")]
	public class WWWBonusTable : ActionBase
	{
		[ActionSection("Results")]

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

		private bool isLocal = false;

		private WWW wwwObject;

		private string protocol;

		private IDictionary urls;

		/// <summary>
		/// index is the 1-based number of the image being downloaded, and image n is stored in
		/// BonusTextures[n-1].
		/// </summary>
		private int index = 1;

		public override void Reset()
		{
			// Reset clears the outputs and isDone but leaves isError as it is.
			errorString = null;
			progress = null;
			isDone = null;
		}
		
		public override void OnEnter()
		{
			index = 1;
			isLocal = (PlayerPrefs.GetInt("urlLocal") != 0);
			protocol = "file://";
			isLocal = false;
			if (!isLocal)
			{
				// If the stored value does not decode to a dictionary, urls is null and the action
				// finishes without sending any event.
				urls = (Procurios.Public.JSON.JsonDecode(PlayerPrefs.GetString("payTableUrl")) as IDictionary);
				if (urls == null)
				{
					Finish();
					return;
				}
				// Every one of the eleven mapped keys must be present, because each lookup result
				// is converted with ToString.
				wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
			}
			else
			{
				wwwObject = new WWW(protocol + Application.persistentDataPath + "/BonusTable" + 1 + ".png");
			}
		}

		public override void OnUpdate()
		{
			// Without a request, the error text is set and the action finishes without sending
			// isError.
			if (wwwObject == null)
			{
				errorString.Value = "WWW Object is Null!";
				Finish();
				return;
			}
			errorString.Value = wwwObject.error;
			// Any download error ends the sequence, and textures stored earlier stay in place.
			if (!string.IsNullOrEmpty(wwwObject.error))
			{
				Finish();
				Fsm.Event(isError);
				return;
			}
			progress.Value = wwwObject.progress;
			if (!isLocal)
			{
				switch (index)
				{
				case 1:
					// The next image starts only once progress is exactly 1, which WWW reports
					// when the download is complete.
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[0] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						// index has just been incremented, so this starts the download for the
						// next image number.
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 2:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[1] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 3:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[2] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 4:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[3] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 5:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[4] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 6:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[5] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 7:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[6] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 8:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[7] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 9:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[8] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 10:
					if (progress.Value.Equals(1f))
					{
						index++;
						gameState.BonusTextures[9] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						wwwObject = new WWW(urls[GameState.ConvertRoomIdToWS(index).ToString()].ToString());
					}
					break;
				case 11:
					// The last image has no successor, so it sends isError or isDone depending on
					// the error text and then finishes.
					if (progress.Value.Equals(1f))
					{
						gameState.BonusTextures[10] = wwwObject.texture;
						errorString.Value = wwwObject.error;
						Fsm.Event(!string.IsNullOrEmpty(errorString.Value) ? isError : isDone);
						Finish();
					}
					break;
				}
			}
			else
			{
				switch (index)
				{
					case 1:
						if (progress.Value.Equals(1f))
						{
							index++;
							gameState.BonusTextures[0] = wwwObject.texture;
							errorString.Value = wwwObject.error;
							wwwObject = new WWW(protocol + Application.persistentDataPath + "/BonusTable" + 2 + ".png");
						}
						break;
					case 2:
						if (progress.Value.Equals(1f))
						{
							index++;
							gameState.BonusTextures[1] = wwwObject.texture;
							errorString.Value = wwwObject.error;
							wwwObject = new WWW(protocol + Application.persistentDataPath + "/BonusTable" + 3 + ".png");
						}
						break;
					case 3:
						if (progress.Value.Equals(1f))
						{
							gameState.BonusTextures[2] = wwwObject.texture;
							errorString.Value = wwwObject.error;
							Fsm.Event(!string.IsNullOrEmpty(errorString.Value) ? isError : isDone);
							Finish();
						}
						break;
				}
			}
		}
	}
}
