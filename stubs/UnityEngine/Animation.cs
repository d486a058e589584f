// Stand-in for Unity's Animation and Animator: clips by name with a length, and the Animator's state last played; nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length;

        public float length => m_Length;
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>The clips of the component, as the prefab lists them.</summary>
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();

        public AnimationClip GetClip(string name) => m_Clips.Find(c => c.name == name);

        /// <summary>False when the component has no clip of that name.</summary>
        public bool Play(string animation) => GetClip(animation) != null;
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
    }
}
