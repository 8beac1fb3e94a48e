// Stand-in for the Unity engine's audio: sources print what would be heard instead of playing it.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public int priority { get; set; }

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (this.volume > 0f && !this.isPlaying)
            {
                Console.WriteLine("[music] start " + this.clip.name);
                this.isPlaying = true;
            }
        }

        public void Stop()
        {
            if (this.isPlaying)
            {
                Console.WriteLine("[music] stop " + this.clip.name);
                this.isPlaying = false;
            }
        }

        // A clip at volume 0 is not heard, so nothing is printed.
        public void PlayOneShot(AudioClip clip)
        {
            if (this.volume > 0f)
            {
                Console.WriteLine("[sound] " + clip.name);
            }
        }
    }
}
