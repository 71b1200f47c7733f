/*
 * A geyser hazard that cycles between off and active phases on a per-frame timer. It waits
 * m_Cooldown seconds, then plays its ray effect for m_Duration seconds. It damages the player on
 * pickup only while active.
 */
using System;
using UnityEngine;

namespace ValnoVik
{
    [DisallowMultipleComponent]
    internal sealed class Geyser : SpawnerObject, IInizializable, IPickable
    {
        /// <summary>
        /// Both ranges allow zero, and a zero value makes the geyser switch phase on every frame.
        /// </summary>
        [Range(0f, 5f)] [SerializeField] private float m_Duration;
        [Range(0f, 5f)] [SerializeField] private float m_Cooldown;
        [SerializeField] private ParticleSystem m_RayFX;


        private float m_Timer;
        private bool m_IsActive;

        public void Init()
        {
            // A reused geyser starts in its off phase, with the effect stopped.
            m_Timer = 0;
            m_IsActive = false;
            m_RayFX.Stop();
        }

        /// <summary>
        /// The timer resets on each phase change, so with a cooldown of 2 and a duration of 1 the
        /// ray is on for one second in every three.
        /// </summary>
        private void Update()
        {
            m_Timer += Time.deltaTime;
            if (m_IsActive)
            {
                if (m_Timer >= m_Duration)
                {
                    Deactivate();
                }
            }
            else if (m_Timer >= m_Cooldown)
            {
                Activate();
            }
        }

        public void OnPickupObject(Player player)
        {
            if (m_IsActive)
            {
                player.TakeDamage();
            }
        }

        private void Deactivate()
        {
            m_Timer = 0;
            m_IsActive = false;
            m_RayFX.Stop();
        }

        private void Activate()
        {
            m_Timer = 0;
            m_IsActive = true;
            m_RayFX.Play();
        }
    }
}
