/*
 * Wraps a pooled prop GameObject and caches its transform, sprite and animator, so controllers
 * avoid component lookups on each frame.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class DynamicPropView
    {
        public readonly GameObject GameObject;
        public readonly Transform Transform;
        public readonly tk2dSprite MainSprite;
        public readonly tk2dSpriteAnimator SpriteAnimator;

        public DynamicPropView(GameObject gameObject)
        {
            this.GameObject = gameObject;
            this.Transform = gameObject.transform;
            // Searches the object itself, then active children, then inactive ones too. If none
            // exists, the final [0] throws on the empty array.
            this.MainSprite = gameObject.GetComponent<tk2dSprite>()
                           ?? gameObject.GetComponentInChildren<tk2dSprite>()
                           ?? gameObject.GetComponentsInChildren<tk2dSprite>(true)[0];
            this.SpriteAnimator = gameObject.GetComponent<tk2dSpriteAnimator>()
                               ?? gameObject.GetComponentInChildren<tk2dSpriteAnimator>()
                               ?? gameObject.GetComponentsInChildren<tk2dSpriteAnimator>(true)[0];
        }
    }
}
