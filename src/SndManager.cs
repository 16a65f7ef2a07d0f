using UnityEngine;

/// <summary>
/// for volume handling
/// </summary>
public class SndManager : MonoBehaviour
{
    //Implements Singleton
    public static SndManager instance = null;

    public AudioSource sndBG, sndBtn;

    /// <summary>
    /// Sets the shared instance so GameManager can play the button sound.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Restores the saved music volume. This relies on GameManager.instance already being set
        // in its own Awake.
        Global.gMusicVol = GameManager.instance.getSoundVolume();
    }

    // Update is called once per frame
    void Update()
    {
        // Volumes are applied every frame so that button changes to Global take effect right away.
        sndBG.volume = Global.gMusicVol;
        sndBtn.volume = Global.gSoundVol;

    }
    public void playBtnSound()
    {
        sndBtn.Play();
    }
}
