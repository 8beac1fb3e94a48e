/*
 * Plays sound effects and looping background music through two AudioSources that are added at
 * runtime. Start builds the lookups from the SoundBinding array set in the inspector, then waits
 * for Persistence.Database before reading the player's sound and music settings. FixedUpdate does
 * nothing until that setup has run; after that it follows changes to those settings and counts
 * down a cooldown for each sound group. DoPlaySound drops a clip while its group's cooldown is
 * still positive. The static PlaySound methods route calls to the instance held by
 * MainModel.Instance.Sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
    /// <summary>
    /// Serializable so Unity can show and edit an array of these in the inspector.
    /// </summary>
    [Serializable]
    public class SoundBinding
    {
        /// <summary>
        /// Lookup key in SoundMap; Dictionary.Add in Start throws if two bindings share an Id.
        /// </summary>
        public string Id;
        public string Group;
        public AudioClip Clip;
        /// <summary>
        /// Seconds for which other sounds of the same Group are dropped after this clip plays; zero
        /// or less sets no cooldown.
        /// </summary>
        public float Delay;
    }

    public class Sounds : MonoBehaviour
    {
        public SoundBinding[] SoundBinding;
        public AudioClip Music;

        private PlayerData playerModel;

        private bool musicOn;
        private bool soundOn;
        private AudioSource musicSource;
        private AudioSource soundSource;

        public Dictionary<string, SoundBinding> SoundMap;
        /// <summary>
        /// Remaining cooldown per group; it keeps falling below zero while idle, and any value of
        /// zero or less counts as ready.
        /// </summary>
        private Dictionary<string, float> delayMap;
        private HashSet<string> groups;

        /// <summary>
        /// Runs as a coroutine, so the lookups are ready at once, but the audio sources exist only
        /// after Persistence.Database becomes non-null, which is polled every 0.1 s.
        /// </summary>
        private IEnumerator Start()
        {
            SoundMap = new Dictionary<string, SoundBinding>();
            delayMap = new Dictionary<string, float>();
            groups = new HashSet<string>();

            foreach (var sb in SoundBinding)
            {
                SoundMap.Add(sb.Id, sb);
                delayMap[sb.Group] = 0f;
                groups.Add(sb.Group);
            }

            while (Persistence.Database == null)
            {
                yield return new WaitForSeconds(0.1f);
            }

            playerModel = Persistence.Database.Player;
            soundOn = playerModel.SoundOn;
            soundSource = gameObject.AddComponent<AudioSource>();
            // Sound is muted through volume rather than stopped, so PlayOneShot calls still run
            // while sound is off.
            soundSource.volume = soundOn ? 1 : 0;

            musicOn = playerModel.MusicOn;
            musicSource = gameObject.AddComponent<AudioSource>();
            // Priority 0 is the most important in Unity, so the music keeps its voice when many
            // sounds play.
            musicSource.priority = 0;
            musicSource.clip = Music;
            musicSource.volume = 0.5f;
            musicSource.loop = true;

            if (musicOn)
            {
                musicSource.Play();
            }
        }

        void FixedUpdate()
        {
            // soundSource is null until Start has passed its wait, so this guard covers the frames
            // before setup.
            if (Persistence.Database == null || playerModel == null || soundSource == null)
            {
                return;
            }

            playerModel = Persistence.Database.Player;

            if (musicOn != playerModel.MusicOn)
            {
                musicOn = playerModel.MusicOn;
                if (musicOn)
                {
                    musicSource.Play();
                }
                else
                {
                    musicSource.Stop();
                }
            }

            if (soundOn != playerModel.SoundOn)
            {
                soundOn = playerModel.SoundOn;
                soundSource.volume = soundOn ? 1 : 0;
            }

            foreach (var group in groups)
            {
                delayMap[group] -= Time.fixedDeltaTime;
            }
        }

        void DoPlaySound(SoundBinding sb)
        {
            // Example: a clip with Delay 0.2 sets its group to 0.2; with a 0.02 s fixed step,
            // other sounds in that group are dropped for about ten FixedUpdate calls.
            if (delayMap[sb.Group] > 0f)
            {
                return;
            }

            soundSource.PlayOneShot(sb.Clip);
            if (sb.Delay > 0f)
            {
                delayMap[sb.Group] = sb.Delay;
            }
        }

        void DoPlaySound(string id)
        {
            // An id missing from SoundMap makes the dictionary indexer throw KeyNotFoundException.
            DoPlaySound(SoundMap[id]);
        }

        public static void PlaySound(SoundBinding sb)
        {
            MainModel.Instance.Sounds.DoPlaySound(sb);
        }

        public static void PlaySound(string id)
        {
            // Null or empty ids are ignored, so callers can pass an unset id.
            if (string.IsNullOrEmpty(id)) return;

            MainModel.Instance.Sounds.DoPlaySound(id);
        }
    }
}
