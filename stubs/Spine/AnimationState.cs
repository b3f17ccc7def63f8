// Stand-in for the Spine runtime: the animation state, its track entries and the skeleton, with no
// skeleton data (no bones, no keys), so every animation lasts 0 seconds.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
	/// <summary>An animation of the skeleton, known by its name only.</summary>
	public class Animation
	{
		/// <summary>Host: the name the animation was asked for by.</summary>
		public readonly string Name;
		public readonly float duration;

		public Animation(string name) { Name = name; }
	}

	public class SkeletonData
	{
		/// <summary>With no data to say otherwise, every name is found.</summary>
		public Animation FindAnimation(string animationName) { return new Animation(animationName); }
	}

	public class Skeleton
	{
		public readonly SkeletonData data = new SkeletonData();
	}

	/// <summary>One animation set or queued on a track.</summary>
	public class TrackEntry
	{
		/// <summary>Host: the animation this entry plays.</summary>
		public readonly Animation Animation;
		internal readonly bool loop;
		internal readonly float delay;
		internal float time;
		internal bool completed;

		internal TrackEntry(string name, bool loop, float delay)
		{
			Animation = new Animation(name);
			this.loop = loop;
			this.delay = delay;
		}
	}

	/// <summary>
	/// The animations playing on each track. Start fires when an entry becomes current, End when
	/// it is replaced; an update that moves time on ends a cycle of the current entry (its
	/// duration is 0), so Complete fires once for an entry that does not loop and on every update
	/// for one that loops; a queued entry then takes over once its delay has passed.
	/// </summary>
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public event TrackEntryDelegate Start, Complete, End;

		readonly SortedDictionary<int, List<TrackEntry>> tracks = new SortedDictionary<int, List<TrackEntry>>();

		List<TrackEntry> Track(int index)
		{
			if (!tracks.TryGetValue(index, out var track)) tracks[index] = track = new List<TrackEntry>();
			return track;
		}

		/// <summary>Plays the animation on the track at once, dropping what was queued there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var track = Track(trackIndex);
			var old = track.FirstOrDefault();
			var entry = new TrackEntry(animationName, loop, 0f);
			track.Clear();
			track.Add(entry);
			Switch(old, entry);
			return entry;
		}

		/// <summary>Queues the animation after the track's last one, delay seconds after that one starts.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var track = Track(trackIndex);
			if (track.Count == 0) return SetAnimation(trackIndex, animationName, loop);
			var entry = new TrackEntry(animationName, loop, delay);
			track.Add(entry);
			return entry;
		}

		public void Update(float delta)
		{
			if (delta <= 0f) return;
			foreach (var track in tracks.Values.ToList())
			{
				if (track.Count == 0) continue;
				var current = track[0];
				current.time += delta;
				if (current.loop || !current.completed)
				{
					current.completed = true;
					if (Complete != null) Complete(current);
				}
				if (track.Count > 1 && track[0] == current && current.time >= track[1].delay)
				{
					track.RemoveAt(0);
					Switch(current, track[0]);
				}
			}
		}

		void Switch(TrackEntry old, TrackEntry next)
		{
			if (old != null && End != null) End(old);
			if (Start != null) Start(next);
		}
	}

	/// <summary>A key event of an animation; there are none without skeleton data.</summary>
	public class Event { }

	/// <summary>One texture page of an atlas.</summary>
	public class AtlasPage { }
}
