// Stand-in for 2D Toolkit: a sprite that remembers its sprite name, scale and colour, and an
// animator that counts any clip as playing for ClipLength seconds of game time.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    // Host-facing: the sprite last set.
    public string SpriteName { get; private set; }

    public Vector3 scale { get; set; } = Vector3.one;

    public Color color { get; set; } = Color.white;

    public void SetSprite(string spriteName)
    {
        this.SpriteName = spriteName;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public float ClipLength = 1f;

    private float playStartTime = float.NegativeInfinity;

    public bool Playing
    {
        get { return Time.time < this.playStartTime + this.ClipLength; }
    }

    public void Play()
    {
        this.playStartTime = Time.time;
    }

    public void Play(string clipName)
    {
        this.Play();
    }
}
