/*
 * Memberless PropertyAttribute that marks GameFieldElement.Field.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [AttributeUsage(AttributeTargets.Field,
        AllowMultiple = false,
        Inherited = true)]
    public sealed class GameFieldDrawerAttribute : PropertyAttribute
    {
    }
}
