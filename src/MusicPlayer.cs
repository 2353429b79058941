/*
 * Keeps one music player alive across scene loads. The first instance registers itself in Awake
 * and survives loads, and any later instance destroys its own GameObject.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Inst
    {
        get
        { return instanc; }
    }

    private static MusicPlayer instanc = null;

    void Start()
    {

    }

    private void Awake()
    {
        if (instanc != null && instanc != this)
        {
            Destroy(this.gameObject);
            // Returning here keeps the duplicate from replacing instanc or being marked to survive
            // loads.
            return;
        }
        else
        {
            instanc = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public bool isItPlaying()
    {
        return this.GetComponent<AudioSource>().isPlaying;
    }
}
