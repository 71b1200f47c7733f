using System;

namespace OBTAVEL.Audio
{
	/// <summary>
	/// Common methods for audio module
	/// </summary>
	/// <remarks><para>This modue contains classes and methods that are necessary for playing audio clips.</para><para>All stream group enumeration constants must be specified here.</para><para><b>Important:</b> static class cannot declare operator methods or a destructor.</para></remarks>
	public static class Common
	{
		/// <summary>
		/// Is the specified stream group is music like?
		/// </summary>
		/// <remarks>"Music like" is the one that should not depend on logic of call-backs. The examples that cause true here are <see cref="StreamGroup.MUSIC" /> and <see cref="StreamGroup.AMBIENT" />. It's obsolete. <b>Use <see cref="OBTAVEL.AudioController.GetGroup(OBTAVEL.StreamGroup)" />.<see cref="OBTAVEL.Audio.AudioStreamContainer.IsMusicLike()" /> instead.</b></remarks>
		/// <param name="group">Enumeration containing the streams group</param>
		/// <returns><see langword="true" /> if is music like</returns>
		[Obsolete("Use AudioController.GetGroup().IsMusicLike() instead")]
		public static bool IsMusicLikeGroup(StreamGroup group)
		{
			return AudioController.GetGroup(group).IsMusicLike();
		}

		/// <summary>
		/// Method to determine whether the specific stream group is muted or not muted.
		/// </summary>
		/// <remarks>Music like groups can be synchronied with media player. In other cases we use in-game sound/music volume settings. <b>Avoid using this method - better with <see cref="OBTAVEL.AudioController.GetGroup(OBTAVEL.StreamGroup)" />.<see cref="OBTAVEL.Audio.AudioStreamContainer.IsMuted()" />.</b></remarks>
		/// <param name="group">Enumeration containing the streams group</param>
		/// <returns><see langword="true" /> if specific stream group is muted</returns>
		[Obsolete("Better use AudioController.GetGroup(group).isMuted() instead")]
		public static bool IsGroupSettingsMuted(StreamGroup group)
		{
			// Music-like groups read the MUSIC group mute, all others the FX group mute, not their
			// own.
			if (IsMusicLikeGroup(group))
			{
				return AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
			}
			else
			{
				return AudioController.GetGroup(StreamGroup.FX).IsMuted();
			}
		}

		/// <summary>
		/// Method to determine the volume for using specific stream group
		/// </summary>
		/// <param name="group"><see cref="StreamGroup" /> enumeration containing the streams group</param>
		/// <returns><see langword="float" /> representing the volume of using specific stream group</returns>
		[Obsolete("Use AudioController.GetGroup().Volume instead")]
		public static float GetGroupVolume(StreamGroup group)
		{
			// Same value as AudioController.GetGroupVolume.
			return AudioController.GetGroup(group).Volume;
		}

		/// <summary>
		/// Determines whether the specified group is solo or not
		/// </summary>
		/// <param name="group">Enumeration containing the streams group</param>
		/// <returns><see langword="true" /> if solo mode is enabled</returns>
		[Obsolete("Use AudioController.GetGroup().Solo instead")]
		public static bool IsSoloGroup(StreamGroup group)
		{
			// Same value as AudioController.GetGroupSoloMode.
			return AudioController.GetGroup(group).Solo;
		}
	}
}
