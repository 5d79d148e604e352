/*
 * Static facade over HVRPlayer for init, surface, play, pause, seek, release, position, duration
 * and bitrate control. SaveHeightOver720 runs once the media's bitrates are known; it caches a
 * filtered, ascending bitrates array that OnGetBitRates, SetMaxRate and Set720Rate read, and it
 * sets the player's minimum bitrate from that array. One DmpMsgListener is created lazily and
 * shared, and OnRelease resets it after releasing the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PluginsTools
{
	public class PluginsVideoPlayerManager
	{
		/// <summary>
		/// Buffer sizes passed to HVRPlayer.Init: the smaller one is used for 360 media and the
		/// larger one otherwise.
		/// </summary>
		public const int NORMAL_VIDEO_BUFFERSIZE = 200;
		public const int VR_VIDEO_BUFFERSIZE = 40;
		/// <summary>
		/// Scratch state for SaveHeightOver720 that holds the best bitrate per height and the
		/// chosen bitrates; both are cleared on each run.
		/// </summary>
		private static readonly Dictionary<int, int> heightBitrateDic = new Dictionary<int, int>();
		private static readonly List<int> bitrateList = new List<int>();

		public static void StartDmpService()
		{
			HVRPlayer.StartDmpService();
		}

		private static DmpMsgListener dmpListener = null;

		public static DmpMsgListener GetDmpListener()
		{
			if (dmpListener == null)
			{
				dmpListener = new DmpMsgListener();
			}
			return dmpListener;
		}

		public static void OnInit(string mediaPath, bool isLocal = false, DmpMsgListenerBase listener = null, int history = 0, LanroVel.GetLicenseTrigger trigger = null, bool is360 = false)
		{
			// Example: is360 true passes 40 as the buffer size, and false passes 200.
			HVRPlayer.Init(isLocal, mediaPath, listener, history, trigger, is360 ? VR_VIDEO_BUFFERSIZE : NORMAL_VIDEO_BUFFERSIZE);
		}

		public static void SetSurface()
		{
			HVRPlayer.SetSurface();
		}
		public static bool PlayerNotNull()
		{
			return HVRPlayer.PlayerNotNull(string.Empty, true);
		}

		public static void OnPlay()
		{
			HVRPlayer.Start();
		}

		public static void OnPause()
		{
			HVRPlayer.Pause();
		}

		public static void OnSeek(int timeMilli)
		{
			HVRPlayer.Seek(timeMilli);
		}

		public static void OnError()
		{
			HVRPlayer.DealWithError();
		}

		public static void OnRelease()
		{
			HVRPlayer.Release();
			GetDmpListener().ResetListener();
		}

		public static int OnGetDuration()
		{
			VRLogger.LogDebug("HA: OnGetDuration:" + HVRPlayer.GetDuration());
			return HVRPlayer.GetDuration();
		}

		public static int OnGetCurrentPosition()
		{
			return HVRPlayer.GetCurrentPosition();
		}
		private const string SWITCH_BANDWIDTH_SMOOTH = "SWITCH_BANDWIDTH_SMOOTH";

		public static int OnSetVideoRateSmoothly(int rate)
		{
			// Turns auto rate off before requesting the smooth switch; OnSetVideoRate sets
			// DESIGNATED_BITRATE without touching auto rate.
			HVRPlayer.OpenAutoRate(false);
			return HVRPlayer.SetProperties(SWITCH_BANDWIDTH_SMOOTH, rate);
		}

		public static int OnSetVideoRate(int rate)
		{
			return HVRPlayer.SetProperties(DESIGNATED_BITRATE, rate);
		}

		public static int OpenAutoRate()
		{
			return HVRPlayer.OpenAutoRate(true);
		}

		public static int OnGetVideoHeightByBitrate(int bitrate)
		{
			return HVRPlayer.GetVideoHeightByBitrate(bitrate);
		}
		private static int[] bitrates = null;

		public static int[] OnGetBitRates()
		{
			return bitrates;
		}

		public static int OnGetDownLoadSpeed()
		{
			string speed = HVRPlayer.GetDownloadSpeed();

			int iSpeed = 0;
			// A speed string that is not an integer yields 0 and a warning.
			if (!int.TryParse(speed, out iSpeed))
			{
				VRLogger.LogWarning("[PluginsVideoPlayerManager]:OnGetDownLoadSpeed failed.");
			}
			return iSpeed;
		}

		public static void OnChangeMovieType(PluginInterface.MovieType movieType)
		{
			HVRPlayer.ChangeMovieType(movieType);
		}

		public static string GetBufferPercent()
		{
			return HVRPlayer.GetBufferPercent();
		}

		/// <summary>
		/// Keeps only bitrates whose stream height is at least 700, one per height, with the
		/// highest bitrate winning. Example: 500 at height 480, 1500 and 2000 at 720, and 4000 at
		/// 1080 give the sorted array 2000, 4000, and MIN_PLAYER_BITRATE becomes 2000.
		/// </summary>
		public static void SaveHeightOver720()
		{
			heightBitrateDic.Clear();
			bitrateList.Clear();
			bitrates = HVRPlayer.GetBitRates();
			int maxBitrate = 0;
			string getString = "<PluginsVideoPlayerManager>: <MEDIA_BITRATES>: GetBitRates:";

			string chooseString = "<PluginsVideoPlayerManager>: <MEDIA_BITRATES>: ChooseBitRates:";
			if (bitrates != null)
			{
				maxBitrate = Mathf.Max(bitrates);
				for (int i = 0; i < bitrates.Length; i++)
				{
					int height = OnGetVideoHeightByBitrate(bitrates[i]);
					if (height >= 700)
					{
						if (!heightBitrateDic.ContainsKey(height))
						{
							heightBitrateDic.Add(height, bitrates[i]);
							bitrateList.Add(bitrates[i]);
						}
						else if (heightBitrateDic[height] < bitrates[i])
						{
							// The earlier bitrate for this height is replaced in place in
							// bitrateList, so the list keeps one entry per height.
							bitrateList[bitrateList.IndexOf(heightBitrateDic[height])] = bitrates[i];
							heightBitrateDic[height] = bitrates[i];
						}
					}
					getString += bitrates[i] + ",height" + height + ";  ";
				}
				bitrateList.Sort();
				// bitrates now holds only the chosen values in ascending order, so index 0 is the
				// lowest and the last index is the highest.
				bitrates = bitrateList.ToArray();
				foreach (KeyValuePair<int, int> item in heightBitrateDic)
				{
					chooseString += item.Key + ",height" + item.Value + ";  ";
				}
			}
			else
			{
				getString += "NULL";
				chooseString += "NULL";
			}
			VRLogger.Log(getString);
			VRLogger.Log(chooseString);

			if ((bitrates != null))
			{
				// When no height reached 700 the array is empty, so it falls back to a single
				// entry holding the highest bitrate seen.
				if (bitrates.Length == 0)
				{
					bitrates = new int[1];
					bitrates[0] = maxBitrate;
				}
				HVRPlayer.SetProperties(MIN_PLAYER_BITRATE, bitrates[0]);
			}
		}

		public static void SetMaxRate()
		{
			if (bitrates != null)
			{
				// Relies on the ascending order left by SaveHeightOver720, so the last entry is
				// the highest kept bitrate.
				OnSetVideoRate(bitrates[bitrates.Length - 1]);
			}
		}
		public static void Set720Rate()
		{
			if (bitrates != null)
			{
				OnSetVideoRate(bitrates[0]);
			}
		}

		public static void GetCurrentSizeBitrate(ref float width, ref float height)
		{
			string widthHeight = HVRPlayer.GetProperties(PLAY_BITRATE);
			int curBitrate = Convert.ToInt32(widthHeight);
			// When PLAY_BITRATE reads 0, the size comes from the player's current video; otherwise
			// it is looked up for that bitrate. A null property string converts to 0, and
			// non-numeric text throws FormatException.
			if (curBitrate == 0)
			{
				height = HVRPlayer.GetVideoHeight();
				width = HVRPlayer.GetVideoWidth();
			}
			else
			{
				height = HVRPlayer.GetVideoHeightByBitrate(curBitrate);
				width = HVRPlayer.GetVideoWidthByBitrate(curBitrate);
			}
		}

		public static MediaPlayerBase.PlayerState GetPlayerState()
		{
			return HVRPlayer.GetCurrentState();
		}

		public static void PauseBackground()
		{
			HVRPlayer.PauseBackground();
		}

		public static void CleanFrame()
		{
			HVRPlayer.CleanFrame();
		}
		public const string DESIGNATED_BITRATE = "DESIGNATED_BITRATE";
		public const string MAX_BITRATE = "MAX_BITRATE";
		public const string MIN_BITRATE = "MIN_BITRATE";
		public const string MIN_PLAYER_BITRATE = "MIN_PLAYER_BITRATE";
		public const string PLAY_BITRATE = "PLAY_BITRATE";

		public static int GetCurrentPlayBitRate()
		{
			// Uses the same conversion as GetCurrentSizeBitrate: null gives 0 and non-numeric text
			// throws.
			return Convert.ToInt32(HVRPlayer.GetProperties(PLAY_BITRATE));
		}
	}
}
