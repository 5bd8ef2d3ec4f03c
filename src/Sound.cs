using UnityEngine;

// The game's sounds, in the scene; each plays only while the sound setting is on.
public class Sound : MonoBehaviour
{
    static Sound _sound;
    public AudioSource delayBomb, boxOpen, boxClose, menuShow, menuHide, bombSet, bombRefused;

    void Awake() { _sound = this; }

    static void Play(AudioSource source)
    {
        if (SoundMusic.IsOnSound()) source.Play();
    }

    static public void DelayBomb() { Play(_sound.delayBomb); }
    static public void BombBox(bool open) { Play(open ? _sound.boxOpen : _sound.boxClose); }
    static public void Menu(bool show) { Play(show ? _sound.menuShow : _sound.menuHide); }
    static public void SetBomb(bool ok) { Play(ok ? _sound.bombSet : _sound.bombRefused); }
}

public class SoundMusic
{
    // The sound setting, on unless the main menu's options (not part of this code) set it off.
    static public bool isOnSound = true;
    static public bool IsOnSound() { return isOnSound; }
}
