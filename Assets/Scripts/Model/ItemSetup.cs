using UnityEngine;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// The styles of the items, effects and props, and the prefabs their views are made from.
    /// </summary>
    public class ItemSetup : MonoBehaviour
    {
        public GameStyleSpecific[] GameStyles;
        public GameStyleItem[] Items;
        public GameStyleItem[] Effects;
        public GameStyleItem[] Props;
        public GameObject ItemPrefab;
        public GameObject EffectPrefab;
        public GameObject StaticPropPrefab;
        public GameObject DynamicPropPrefab;
    }
}
