// Stand-in for Unity's built-in components (Sprite, Animator, AudioSource, ParticleSystem, Camera,
// UI.Image). There is no renderer, sound or art: a sprite is a blank placeholder with a name, and
// an Animator keeps the last state it was told to play.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;

        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        /// <summary>A screen point maps to the same world point here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public Sprite sprite;
        public Color color = Color.white;
        public int fillOrigin;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }
}
