// Stand-in for the Unity engine: the Animator's parameters, and clips with animation events that the
// host registers in place of an animator controller.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        sealed class Clip
        {
            public string parameter;
            public int value;
            public string trigger;
            public float length;
            public (float time, string method)[] events;
        }

        Dictionary<string, int> m_ints = new Dictionary<string, int>();
        Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        HashSet<string> m_triggers = new HashSet<string>();
        List<Clip> m_clips = new List<Clip>();
        Clip m_clip;
        float m_time;

        public void SetInteger(string name, int value) { m_ints[name] = value; }
        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public void SetTrigger(string name) { m_triggers.Add(name); }

        /// <summary>
        /// Starts the current clip at a normalized time.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (m_clip != null)
                m_time = normalizedTime * m_clip.length;
        }

        public int GetInteger(string name)
        {
            int value;
            return m_ints.TryGetValue(name, out value) ? value : 0;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools.TryGetValue(name, out value) && value;
        }

        /// <summary>
        /// For the host: whether a trigger is set and not yet used up by a clip.
        /// </summary>
        public bool HasTrigger(string name) { return m_triggers.Contains(name); }

        /// <summary>
        /// For the host: a clip that runs, looping, while an int parameter holds a value
        /// ("state_id=3"), or once when a trigger is set ("lost"); each event sends its method to
        /// this object at its time.
        /// </summary>
        public void AddClip(string when, float length, params (float time, string method)[] events)
        {
            Clip clip = new Clip { length = length, events = events };
            string[] parts = when.Split('=');
            if (parts.Length == 2)
            {
                clip.parameter = parts[0];
                clip.value = int.Parse(parts[1]);
            }
            else
            {
                clip.trigger = when;
            }
            m_clips.Add(clip);
        }

        internal override void OnCopied()
        {
            m_ints = new Dictionary<string, int>(m_ints);
            m_bools = new Dictionary<string, bool>(m_bools);
            m_triggers = new HashSet<string>(m_triggers);
        }

        internal void Step(float dt)
        {
            if (m_clip == null || m_clip.trigger == null)
            {
                Clip next = m_clips.Find(c => c.trigger != null && m_triggers.Contains(c.trigger));
                if (next != null)
                    m_triggers.Remove(next.trigger);
                else
                    next = m_clips.Find(c => c.trigger == null && GetInteger(c.parameter) == c.value);
                if (next != m_clip)
                {
                    m_clip = next;
                    m_time = 0;
                }
            }
            if (m_clip == null)
                return;
            Clip clip = m_clip;
            float from = m_time;
            m_time += dt;
            Fire(clip, from, m_time);
            if (m_time >= clip.length)
            {
                m_time -= clip.length;
                if (clip.trigger != null)
                    m_clip = null;
                else
                    Fire(clip, 0, m_time);
            }
        }

        void Fire(Clip clip, float from, float to)
        {
            foreach ((float time, string method) e in clip.events)
            {
                if (e.time > from && e.time <= to)
                    Engine.SendToObject(gameObject, e.method);
            }
        }
    }
}
