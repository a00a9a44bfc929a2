/*
 * Plays named sound effects through the AudioSource on the same GameObject, with each clip
 * assigned in the Inspector. Callers pass a string key to playSound, which compares it against
 * every known name and plays the matching clip as a one-shot, so overlapping effects can sound
 * together. The busted key also starts the source's own clip, and a separate stop key ends that
 * clip.
 */
using UnityEngine;

public class SoundsCollectionsScript : MonoBehaviour
{
    public AudioClip codeErrorSound;
    public AudioClip codeGrantedSound;
    public AudioClip lockDoneSound;
    public AudioClip lockFailSound;
    public AudioClip hackerDoneSound;
    public AudioClip hackerFailSound;
    public AudioClip openPaper;
    public AudioClip doorOpenSound;
    public AudioClip bobMoney1Sound;
    public AudioClip bobMoney2Sound;
    public AudioClip bobYesSound;
    public AudioClip bobBustedSound;
    public AudioClip bobPhoto;
    public AudioClip laserOutSound;
    public AudioClip detectiveIncomingSound;
    public AudioClip gratesSound;
    public AudioClip great;
    public AudioClip startWarningTimer;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Every test runs, not just the first match. Keys are case-sensitive, and a name with no
    /// branch plays nothing. Each branch fetches the AudioSource again, so the component must be on
    /// this GameObject or the call throws.
    /// </summary>
    public void playSound(string soundName)
    {
        if (soundName == "openPaper")
        {
            GetComponent<AudioSource>().PlayOneShot(openPaper);
        }
        if (soundName == "codeErrorSound")
        {
            GetComponent<AudioSource>().PlayOneShot(codeErrorSound);
        }
        if (soundName == "codeGrantedSound")
        {
            GetComponent<AudioSource>().PlayOneShot(codeGrantedSound);
        }
        if (soundName == "lockDoneSound")
        {
            GetComponent<AudioSource>().PlayOneShot(lockDoneSound);
        }
        if (soundName == "lockFailSound")
        {
            GetComponent<AudioSource>().PlayOneShot(lockFailSound);
        }
        if (soundName == "hackerDoneSound")
        {
            GetComponent<AudioSource>().PlayOneShot(hackerDoneSound);
        }
        if (soundName == "hackerFailSound")
        {
            GetComponent<AudioSource>().PlayOneShot(hackerFailSound);
        }
        if (soundName == "doorOpenSound")
        {
            GetComponent<AudioSource>().PlayOneShot(doorOpenSound);
        }
        if (soundName == "bobMoney1Sound")
        {
            GetComponent<AudioSource>().PlayOneShot(bobMoney1Sound);
        }
        if (soundName == "bobMoney2Sound")
        {
            GetComponent<AudioSource>().PlayOneShot(bobMoney2Sound);
        }
        if (soundName == "bobYesSound")
        {
            GetComponent<AudioSource>().PlayOneShot(bobYesSound);
        }
        if (soundName == "bobPhoto")
        {
            GetComponent<AudioSource>().PlayOneShot(bobPhoto);
        }
        if (soundName == "laserOutSound")
        {
            GetComponent<AudioSource>().PlayOneShot(laserOutSound);
        }
        if (soundName == "detectiveIncomingSound")
        {
            GetComponent<AudioSource>().PlayOneShot(detectiveIncomingSound);
        }
        if (soundName == "great")
        {
            GetComponent<AudioSource>().PlayOneShot(great);
        }
        if (soundName == "bobBustedSound")
        {
            GetComponent<AudioSource>().PlayOneShot(bobBustedSound);
            // Play starts the clip assigned on the AudioSource itself, separate from the one-shot
            // above. It runs until it ends or until the bobBustedSoundStop key calls Stop.
            gameObject.GetComponent<AudioSource>().Play();
        }
        if (soundName == "bobBustedSoundStop")
        {
            // Halts the source's own clip started by the busted key; this key plays no sound of
            // its own.
            gameObject.GetComponent<AudioSource>().Stop();
        }
        if (soundName == "gratesSound")
        {
            GetComponent<AudioSource>().PlayOneShot(gratesSound);
        }
        if (soundName == "startWarningTimer")
        {
            GetComponent<AudioSource>().PlayOneShot(startWarningTimer);
        }
    }
}
