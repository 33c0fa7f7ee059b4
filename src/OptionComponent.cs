using UnityEngine;

/// <summary>
/// The options (UIOption): sound and music switches, back to the main menu and close. Its control
/// and sound titles are the second and third steps of the hidden order that opens the console.
/// </summary>
public class OptionComponent : MonoBehaviour
{
	public UIButtonMessage m_SoundBt;
	public UIButtonMessage m_MusicBt;
	public UIButtonMessage m_BackMainMenuBt;
	public UIButtonMessage m_CloseBt;
	public UISprite m_Black;
	public UILabel m_BackMainMenuLabel;

	public void SyncSoundBtImage(bool on)
	{
		_SyncImage(m_SoundBt, on ? "ui_option_sound_on" : "ui_option_sound_off");
	}

	public void SyncMusicBtImage(bool on)
	{
		_SyncImage(m_MusicBt, on ? "ui_option_music_on" : "ui_option_music_off");
	}

	void _SyncImage(UIButtonMessage bt, string sprite)
	{
		CGameButton button = bt.GetComponent<CGameButton>();
		button.NormalSprite = sprite;
		button.Sync();
	}

	void OnSoundBt()
	{
		CGameInfo gameinfo = CGameApp.App.gameinfo;
		gameinfo.SoundOn = !gameinfo.SoundOn;
		CGameApp.App.soundmute = !gameinfo.SoundOn;
		SyncSoundBtImage(gameinfo.SoundOn);
		gameinfo.Save();
	}

	void OnMusicBt()
	{
		CGameInfo gameinfo = CGameApp.App.gameinfo;
		gameinfo.MusicOn = !gameinfo.MusicOn;
		CGameApp.App.musicmute = !gameinfo.MusicOn;
		SyncMusicBtImage(gameinfo.MusicOn);
		gameinfo.Save();
	}

	void OnBackMainMenuBt()
	{
		CGameApp.App.SetStage(CGameApp.Stage.START);
	}

	void OnControlTextBt()
	{
		CGameApp.App.OptionControlTextBtClicked = true;
	}

	void OnSoundTextBt()
	{
		CGameApp.App.OptionSoundTextBtClicked = true;
	}

	public void OnCloseBt()
	{
		CGameApp.App.SetStage(CGameApp.Stage.PREVIOUS);
	}
}
