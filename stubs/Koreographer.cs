// Stand-in for Koreographer (SonicBloom.Koreo), from its callers: Koreographer.Instance.RegisterForEvents(eventID,
// callback) calls back with a KoreographyEvent when a playing AudioSource's time passes a time that the
// koreography lists for that event. Koreographies are Resources/Koreography/*.json:
// {"clip":"music","length":8.0,"events":{"ChangeColor":[0.5,1.0,1.5]}} (times in seconds, repeating every length).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SonicBloom.Koreo
{
    public class KoreographyEvent { }

    public delegate void KoreographyEventCallback(KoreographyEvent evt);

    public class Koreographer
    {
        class Koreography
        {
            public string clip { get; set; }
            public float length { get; set; }
            public Dictionary<string, float[]> events { get; set; }
        }

        static Koreographer instance;
        public static Koreographer Instance => instance ?? (instance = new Koreographer());

        static Koreographer()
        {
            Engine.Resetting += () =>
            {
                if (instance != null) Engine.Ticked -= instance.Tick;
                instance = null;
            };
        }

        readonly List<Koreography> koreographies = new List<Koreography>();
        readonly Dictionary<string, KoreographyEventCallback> callbacks = new Dictionary<string, KoreographyEventCallback>();
        readonly Dictionary<AudioSource, float> lastTime = new Dictionary<AudioSource, float>();

        Koreographer()
        {
            foreach (var file in Directory.GetFiles(Application.dataPath + "/Resources/Koreography", "*.json"))
                koreographies.Add(JsonSerializer.Deserialize<Koreography>(File.ReadAllText(file)));
            Engine.Ticked += Tick;
        }

        public void RegisterForEvents(string eventID, KoreographyEventCallback callback)
        {
            callbacks.TryGetValue(eventID, out var existing);
            callbacks[eventID] = existing + callback;
        }

        // Fires the listed times x (each repeating every length) with prev <= x < now for each playing source.
        void Tick()
        {
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
            {
                float now = source.time;
                // a source seen for the first time, or started again, has just run one frame
                if (!lastTime.TryGetValue(source, out float prev) || now < prev) prev = now - Time.deltaTime;
                lastTime[source] = now;
                if (!source.isPlaying || source.clip == null) continue;
                foreach (var k in koreographies)
                {
                    if (k.clip != source.clip.name) continue;
                    foreach (var e in k.events)
                    {
                        if (!callbacks.TryGetValue(e.Key, out var callback)) continue;
                        foreach (float t in e.Value)
                            for (float x = t + (float)System.Math.Ceiling((prev - t) / k.length) * k.length; x < now; x += k.length)
                            {
                                try { callback(new KoreographyEvent()); }
                                catch (System.Exception ex) { Debug.LogException(ex); }
                            }
                    }
                }
            }
        }
    }
}
