/*
 * Wraps an item's game object, keeping its transform and main sprite so later code need not look
 * them up again.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class ItemView
    {
        public readonly GameObject GameObject;
        public readonly Transform Transform;
        public readonly tk2dSprite MainSprite;

        public ItemView(GameObject gameObject)
        {
            this.GameObject = gameObject;
            this.Transform = gameObject.transform;
            // Otherwise takes the first child sprite, inactive children included; with no sprite
            // at all, indexing the empty array throws.
            this.MainSprite = gameObject.GetComponent<tk2dSprite>()
                           ?? gameObject.GetComponentsInChildren<tk2dSprite>(true)[0];
        }
    }
}
