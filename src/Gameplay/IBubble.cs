/*
 * Contract that obstacles, the player and input code use to pop, collect, push, spawn and
 * light-flag a bubble, plus its explode and collect callbacks.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Gameplay
{
    public interface IBubble
    {
        void Explode();
        void Collected();
        void OnPush(float force);
        Transform OnSpawn(Transform parent, Vector3 position);
        void SetCollideLightSun(bool isCollided);

        Action OnExplode { get; set; }
        Action OnCollect{ get; set; }
    }
}
