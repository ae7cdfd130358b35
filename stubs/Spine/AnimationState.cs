// Stand-in for Spine's animation state: tracks of named animations, each lasting a fixed time as there is no skeleton data.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    /// <summary>
    /// One animation played on a track. Complete fires when it has played once, and at the end of
    /// every loop when it loops.
    /// </summary>
    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly bool loop;
        internal float time;
        internal int completions;

        public event TrackEntryDelegate Complete;

        internal TrackEntry(string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }

        internal void OnComplete()
        {
            if (Complete != null)
            {
                Complete(this);
            }
        }
    }

    public class AnimationState
    {
        /// <summary>
        /// The simulated length of every animation, in seconds.
        /// </summary>
        internal const float AnimationLength = 1f;

        // Frame steps summed in float fall short of round times by a rounding error.
        const float Epsilon = 1e-4f;

        class Track
        {
            internal TrackEntry current;
            internal readonly List<TrackEntry> queue = new List<TrackEntry>();
        }

        readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

        /// <summary>
        /// Plays the animation at once, dropping the track's current and queued ones.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var track = GetTrack(trackIndex);
            track.queue.Clear();
            track.current = new TrackEntry(animationName, loop);
            return track.current;
        }

        /// <summary>
        /// Queues the animation after the track's last one: it starts when the one before it
        /// completes (a looping one at the end of its loop), at once on an empty track. The delay
        /// is not simulated (callers pass 0).
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var track = GetTrack(trackIndex);
            var entry = new TrackEntry(animationName, loop);
            if (track.current == null)
            {
                track.current = entry;
            }
            else
            {
                track.queue.Add(entry);
            }
            return entry;
        }

        /// <summary>
        /// The animation playing on the track (a finished one that does not loop stays), or null.
        /// </summary>
        internal string GetCurrentName(int trackIndex)
        {
            Track track;
            return tracks.TryGetValue(trackIndex, out track) && track.current != null
                ? track.current.animationName : null;
        }

        /// <summary>
        /// Advances every track. Complete handlers may set or add animations on any track.
        /// </summary>
        internal void Update(float delta)
        {
            foreach (int index in new List<int>(tracks.Keys))
            {
                var track = tracks[index];
                var entry = track.current;
                if (entry == null)
                {
                    continue;
                }
                entry.time += delta;
                int before = entry.completions;
                while (track.current == entry && (entry.loop || entry.completions == 0)
                    && entry.time >= (entry.completions + 1) * AnimationLength - Epsilon)
                {
                    entry.completions++;
                    entry.OnComplete();
                }
                // The next one starts once this one ends: a loop completed in this step, or any
                // completion of one that does not loop.
                if (track.current == entry && track.queue.Count > 0 && entry.completions > (entry.loop ? before : 0))
                {
                    track.current = track.queue[0];
                    track.queue.RemoveAt(0);
                }
            }
        }

        Track GetTrack(int trackIndex)
        {
            Track track;
            if (!tracks.TryGetValue(trackIndex, out track))
            {
                track = new Track();
                tracks.Add(trackIndex, track);
            }
            return track;
        }
    }
}
