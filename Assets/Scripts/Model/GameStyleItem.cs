using System;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// The look and sounds of an item group, an effect or a prop in one game style.
    /// </summary>
    [Serializable]
    public class GameStyleItem
    {
        public GameStyle GameStyle;
        public int GroupId;
        public EffectType EffectType;
        public PropType PropType;
        public ManaType ManaType;
        public string Sprite;
        public string Background;
        public Color Color = Color.white;
        public float Scale = 1f;
        public string AnimationIdle;
        public string AnimationExplode;
        public string AnimationBlock;
        public string SoundExplode;
        public string SoundBlock;
    }
}
