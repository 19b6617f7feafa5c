// Stand-in for Steamworks.NET: the signed-in local user, its friends view, avatar image and voice (never any data).
namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return new CSteamID(SteamAPI.LocalSteamID); }

		/// <summary>
		/// Recording does nothing here, so no voice is ever captured, unlike Steam, which records
		/// from the microphone until StopVoiceRecording.
		/// </summary>
		public static void StartVoiceRecording() { }

		public static void StopVoiceRecording() { }

		/// <summary>
		/// Always reports no data here, even while recording, where Steam reports captured voice.
		/// </summary>
		public static EVoiceResult GetAvailableVoice(out uint pcbCompressed, out uint pcbUncompressed_Deprecated, uint nUncompressedVoiceDesiredSampleRate_Deprecated)
		{
			pcbCompressed = pcbUncompressed_Deprecated = 0;
			return EVoiceResult.k_EVoiceResultNoData;
		}

		public static EVoiceResult GetVoice(bool bWantCompressed, byte[] pDestBuffer, uint cbDestBufferSize, out uint nBytesWritten, bool bWantUncompressed_Deprecated, byte[] pUncompressedDestBuffer_Deprecated, uint cbUncompressedDestBufferSize_Deprecated, out uint nUncompressBytesWritten_Deprecated, uint nUncompressedVoiceDesiredSampleRate_Deprecated)
		{
			nBytesWritten = nUncompressBytesWritten_Deprecated = 0;
			return EVoiceResult.k_EVoiceResultNoData;
		}

		public static EVoiceResult DecompressVoice(byte[] pCompressed, uint cbCompressed, byte[] pDestBuffer, uint cbDestBufferSize, out uint nBytesWritten, uint nDesiredSampleRate)
		{
			nBytesWritten = 0;
			return EVoiceResult.k_EVoiceResultNoData;
		}
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() { return SteamAPI.PersonaName; }

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			return steamIDFriend.m_SteamID == SteamAPI.LocalSteamID ? SteamAPI.PersonaName : "[unknown]";
		}

		public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
		{
			// Never gives -1 here, where Steam gives -1 while the avatar is still loading.
			return steamIDFriend.m_SteamID == SteamAPI.LocalSteamID ? SteamUtils.BlankAvatar : 0;
		}
	}

	public static class SteamUtils
	{
		internal const int BlankAvatar = 1;
		const uint AvatarSize = 184;

		public static AppId_t GetAppID() { return new AppId_t(SteamAPI.AppID); }

		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = pnHeight = iImage == BlankAvatar ? AvatarSize : 0;
			return iImage == BlankAvatar;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			int size = (int)(AvatarSize * AvatarSize * 4);
			if (iImage != BlankAvatar || pubDest == null || nDestBufferSize < size || pubDest.Length < size)
				return false;
			for (int i = 0; i < size; i++)
				pubDest[i] = (byte)(i % 4 == 3 ? 255 : 128);
			return true;
		}
	}
}
