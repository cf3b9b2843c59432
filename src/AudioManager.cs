using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioClip[] sounds; //the game's sounds, found by their clip name
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    //Play the sound of that name, if there is one
    public void Play(string name)
    {
        foreach(AudioClip sound in sounds)
        {
            if(sound.name == name)
            {
                audioSource.clip = sound;
                audioSource.Play();
                return;
            }
        }
        Debug.LogWarning("Sound: " + name + " not found");
    }
}
