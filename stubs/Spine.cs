// Stand-in for the Spine runtime (Spine, Spine.Unity): a placeholder skeleton whose animations all
// last one default length, animation tracks that advance each frame and raise Complete, and skins.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; internal set; }
        public float Duration { get; internal set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float timeScale = 1f;
        public float TrackTime { get; internal set; }

        public event AnimationState.TrackEntryDelegate Complete;

        internal void RaiseComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        internal AnimationState(SkeletonData _data)
        {
            data = _data;
        }

        public TrackEntry SetAnimation(int _trackIndex, string _animationName, bool _loop)
        {
            // An animation name that the skeleton data lacks still gives an entry here, with the
            // data's default length as its duration, whereas Spine throws an ArgumentException for
            // an animation it cannot find.
            var entry = new TrackEntry { Animation = data.FindAnimation(_animationName), Loop = _loop };
            tracks[_trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int _trackIndex) => tracks.TryGetValue(_trackIndex, out var entry) ? entry : null;

        /// <summary>Complete fires when the duration is reached, and on every loop when looping.</summary>
        internal void Update(float _delta)
        {
            foreach (var entry in new List<TrackEntry>(tracks.Values))
            {
                float before = entry.TrackTime;
                entry.TrackTime += _delta * entry.timeScale;
                float duration = entry.Animation.Duration;
                bool completed = entry.Loop
                    ? (int)(entry.TrackTime / duration) > (int)(before / duration)
                    : before < duration && entry.TrackTime >= duration;
                if (completed)
                {
                    StandIn.Engine.Guard(entry.RaiseComplete);
                }
            }
        }
    }

    public class Skin
    {
        public string Name { get; internal set; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }

        /// <summary>
        /// Any skin name is accepted and nothing is applied to the skeleton here, whereas Spine
        /// throws when the skeleton data has no skin of that name.
        /// </summary>
        public void SetSkin(string _skinName) => Skin = new Skin { Name = _skinName };
    }

    /// <summary>Placeholder skeleton data: any animation name, each of the default length.</summary>
    public class SkeletonData
    {
        internal float defaultDuration = 0.5f;

        public Animation FindAnimation(string _animationName) => new Animation { Name = _animationName, Duration = defaultDuration };
    }
}

namespace Spine.Unity
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineAnimation : System.Attribute
    {
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState AnimationState { get; private set; }
        public Skeleton Skeleton => skeleton;
        public Skeleton skeleton;

        void Awake()
        {
            AnimationState = new Spine.AnimationState(new SkeletonData());
            skeleton = new Skeleton();
        }
    }
}
