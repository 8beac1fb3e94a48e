using System;
using GameModel;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// The sounds of a game style.
    /// </summary>
    [Serializable]
    public class GameStyleSpecific
    {
        public GameStyle GameStyle;
        public string HorizontalEffectSound;
        public string VerticalEffectSound;
        public string NineCellsEffectSound;
        public string ItemFallSound;
        public string SwapSound;
    }
}
