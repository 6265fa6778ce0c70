/*
 * Moves this object in a straight line to y = 4 over three seconds with the chopper sound when
 * StartChopper runs. DisableFirstShot turns off the camera on firstShot, and Update stops the
 * sound once carscript reports game over.
 */
using UnityEngine;

public class Chopper : MonoBehaviour
{
    private Transform trChopper;
    public GameObject firstShot;
    private int Turn;
    public AudioSource chopperSound;

    void Start()
    {

    }

    void StartChopper()
    {
        chopperSound.Play();
        iTween.MoveTo(this.gameObject,
            iTween.Hash("y", 4.0f,
                        "time", 3.0f,
                        "easetype", iTween.EaseType.linear));
    }

    void DisableFirstShot()
    {
        firstShot.GetComponent<Camera>().enabled = false;
    }

    void Update()
    {
        if (carscript.isGameOver)
        {
            if (chopperSound.isPlaying)
                chopperSound.Stop();
        }
    }
}
