/*
 * Keeps a fixed number of instances of one prefab, each with a tk2dSpriteAnimator, and plays one
 * of them at a given world position and tint on request. Initialize runs as a coroutine: it
 * creates the instances one per frame as inactive children and sets IsReady once they all exist.
 * SafeActivate moves an animator from the free list to the playing list and starts it. Update
 * hides each animator whose animation has stopped and returns it to the free list. While every
 * instance is playing, further requests are dropped and the pool does not grow.
 */
using System.Collections;
using System.Collections.Generic;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A pool of one-shot animations for the effect or prop it serves. An instance shows where it is
    /// activated and goes back to the pool when its animation ends.
    /// </summary>
    public class AnimatedSpritePool : MonoBehaviour
    {
        public EffectType EffectType;
        public PropType PropType;
        public GameObject Prefab;
        public int Size = 4;

        private readonly List<tk2dSpriteAnimator> free = new List<tk2dSpriteAnimator>();
        private readonly List<tk2dSpriteAnimator> playing = new List<tk2dSpriteAnimator>();

        public bool IsReady { get; private set; }

        public IEnumerator Initialize()
        {
            for (int i = 0; i < this.Size; i++)
            {
                GameObject instance = Instantiate(this.Prefab);
                instance.transform.parent = this.transform;
                instance.SetActive(false);
                this.free.Add(instance.GetComponent<tk2dSpriteAnimator>());
                // Yielding after each instance spreads the Instantiate cost over Size frames; with
                // Size 4, IsReady turns true on the fifth resume.
                yield return null;
            }

            this.IsReady = true;
        }

        public void SafeActivate(Vector3 worldPos, Color color)
        {
            if (this.free.Count == 0)
            {
                return;
            }

            // Taking the last element means RemoveAt shifts nothing.
            tk2dSpriteAnimator animator = this.free[this.free.Count - 1];
            this.free.RemoveAt(this.free.Count - 1);
            animator.transform.position = worldPos;
            animator.GetComponent<tk2dSprite>().color = color;
            animator.gameObject.SetActive(true);
            animator.Play();
            this.playing.Add(animator);
        }

        private void Update()
        {
            // Walking backwards lets RemoveAt(i) drop an entry without skipping the next one.
            for (int i = this.playing.Count - 1; i >= 0; i--)
            {
                tk2dSpriteAnimator animator = this.playing[i];
                if (animator.Playing)
                {
                    continue;
                }

                animator.gameObject.SetActive(false);
                this.playing.RemoveAt(i);
                this.free.Add(animator);
            }
        }
    }
}
