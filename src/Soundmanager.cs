using UnityEngine;

public class Soundmanager : MonoBehaviour
{
    AudioSource ac;
    public AudioClip[] clip;
    // Start is called before the first frame update
    void Start()
    {
        ac = GetComponent<AudioSource>();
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
