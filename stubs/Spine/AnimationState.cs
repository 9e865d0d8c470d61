// Stand-in for the Spine runtime (Spine): AnimationState and TrackEntry.
// Knows animations only by name: a track holds the entry last set on it, whose TrackTime runs on
// with the component's and the entry's time scales. Nothing ends or mixes.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Accepts any name; Spine throws for an animation the skeleton lacks.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(animationName, loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        internal TrackEntry current(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        // delta: the frame's time already scaled by the component's timeScale
        internal void update(float delta)
        {
            foreach (var e in tracks.Values) e.TrackTime += delta * e.TimeScale;
        }
    }

    public class TrackEntry
    {
        internal TrackEntry(string animationName, bool loop)
        {
            animation_name = animationName;
            Loop = loop;
        }

        public string animation_name { get; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1;
        public float TrackTime { get; set; }
        public float MixDuration { get; set; }
    }
}
