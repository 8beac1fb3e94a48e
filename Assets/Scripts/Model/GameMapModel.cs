/*
 * Scene component holding the level models as an inspector-assigned array.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class GameMapModel : MonoBehaviour
    {
        public GameLevelModel[] Levels;
    }
}
