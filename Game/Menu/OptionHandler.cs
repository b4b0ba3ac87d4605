/*
 * Thin layer between the options menu and the sound player and config services. The sound getters
 * and setters read or write the SoundPlayer's volume and on/off values for BGM, sound effects and
 * voice. Changes apply straight away, and save hands them to the sound player's saveVolume. Push
 * notice and story skip are fixed: their setters do nothing and their getters return true. Chat
 * display is only read from Configs.
 */
namespace Menu
{
	public class OptionHandler
	{
		//-------------------------------------------------------------------------- 
		public OptionHandler()
		{

		}

		#region Sound
		//-------------------------------------------------------------------------- 
		// BGM音量設定
		public void setBGMVolume(float volume) {
			// The volume is passed through with no range check here.
			ServiceLocator<SoundPlayer>.Instance.BGMVolume = volume;
		}

		// BGMのオンオフ
		public void toggleBGMSetting(bool enable) {
			ServiceLocator<SoundPlayer>.Instance.BgmEnable = enable;
		}

		// BGM音量取得
		public float getBGMVolume() {
			return ServiceLocator<SoundPlayer>.Instance.BGMVolume;
		}

		// BGMのオンオフを取得
		public bool getBgmEnable() {
			return ServiceLocator<SoundPlayer>.Instance.BgmEnable;
		}
		//-------------------------------------------------------------------------- 
		// SE音量設定
		public void setSEVolume(float volume) {
			ServiceLocator<SoundPlayer>.Instance.SeVolume = volume;
		}
		
		// SE音量取得
		public float getSEVolume() {
			return ServiceLocator<SoundPlayer>.Instance.SeVolume;
		}
		
		// SEのオンオフを取得
		public bool getSeEnable() {
			return ServiceLocator<SoundPlayer>.Instance.SeEnable;
		}

		// SEのオンオフ
		public void toggleSESetting(bool enable) {
			ServiceLocator<SoundPlayer>.Instance.SeEnable = enable;
		}
		//-------------------------------------------------------------------------- 
		// VOICE音量設定
		public void setVoiceVolume(float volume) {
			ServiceLocator<SoundPlayer>.Instance.VoiceVolume = volume;
		}
		
		// VOICE音量取得
		public float getVoiceVolume() {
			return ServiceLocator<SoundPlayer>.Instance.VoiceVolume;
		}
		
		// VOICEのオンオフを取得
		public bool getVoiceEnable() {
			return ServiceLocator<SoundPlayer>.Instance.VoiceEnable;
		}

		// VOICEのオンオフ
		public void toggleVoiceSetting(bool enable) {
			ServiceLocator<SoundPlayer>.Instance.VoiceEnable = enable;
		}
		#endregion

		#region Display
		//-------------------------------------------------------------------------- 
		// チャットの表示を取得
		public bool getChatDispFlag() {
			// There is no setter for the chat display flag in this class.
			return ServiceLocator<Configs>.Instance.IsChatDispFlag;
		}
		#endregion

		#region Setting
		//-------------------------------------------------------------------------- 
		// プッシュ通知をセットする
		public void setPushNotice(bool enable) {
		}
		
		// プッシュ通知情報を取得する
		public bool getPushNotice() {
			return true;
		}
		#endregion

		#region Battle
		//-------------------------------------------------------------------------- 
		// ストーリースキップを設定する
		public void setStorySkip(bool enable) {
			// ここでの保存は不要
		}
		
		// ストーリースキップ情報を取得する
		public bool getStorySkip() {
			// 常にオン
			return true;
		}
		#endregion

		#region Save
		//-------------------------------------------------------------------------- 
		// 保存を行う
		public void save()
		{
			// Nothing but the sound player's saveVolume is called here.
			ServiceLocator<SoundPlayer>.Instance.saveVolume();
		}
		#endregion 
	}
}
