using UnityEngine;

public class Soundmanager : MonoBehaviour
{
    AudioSource ac;
    public AudioClip[] clip;
    // Start is called before the first frame update
    void Start()
    {
        ac = GetComponent<AudioSource>();
        // Sets the flag back on at Start, overriding the "sound" value that gamemanager.Awake
        // loaded.
        gamemanager.AudioEffectsOn = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlaySound(int a)
    {
        if (gamemanager.AudioEffectsOn)
        {
            // a must be a valid index into clip.
            ac.PlayOneShot(clip[a]);
        }
    }
}
