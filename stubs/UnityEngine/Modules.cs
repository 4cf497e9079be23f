// A stand-in for Unity, not Unity: the UI, events, Timeline and scene loading that the game's scripts use.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.Playables
{
    // a Timeline asset: when it has played for its duration, its signal is sent to the director's object
    public class PlayableAsset : Object
    {
        public float duration;
        public string signal;
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        public bool playOnAwake;

        void Awake()
        {
            if (playOnAwake && playableAsset) Play(playableAsset);
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this));
            if (asset.signal != null) Host.After(this, null, asset.duration, () => gameObject.SendMessage(asset.signal));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the scene is built again at the end of the frame
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
    }
}
