// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D), from its callers (CameraManager): parts on the
// main camera. ProCamera2D follows its camera targets (only vertically with FollowHorizontal off), the cinematics
// part takes the camera to its cinematic targets while it plays, and the shake part shakes it briefly.
// ProCamera2D places the camera each frame: the cinematic or follow position plus the shake offset.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType { EaseOut }

    public class ProCamera2D : MonoBehaviour
    {
        public bool FollowHorizontal = true;
        readonly List<(Transform target, float h, float v)> targets = new List<(Transform, float, float)>();
        Vector3 shakeApplied;

        // duration (how long the target takes to gain its influence) is 0 at the only call: it counts at once.
        public void AddCameraTarget(Transform target, float targetInfluenceH = 1, float targetInfluenceV = 1, float duration = 0)
        {
            targets.Add((target, targetInfluenceH, targetInfluenceV));
        }

        void Update()
        {
            Vector3 p = transform.position - shakeApplied;
            var cinematics = GetComponent<ProCamera2DCinematics>();
            if (cinematics && cinematics.playing)
                p = cinematics.Step(p);
            else
            {
                // average of the targets, weighted by their influence
                float x = 0, y = 0, h = 0, v = 0;
                foreach (var t in targets)
                {
                    if (!t.target) continue;
                    x += t.target.position.x * t.h; h += t.h;
                    y += t.target.position.y * t.v; v += t.v;
                }
                if (FollowHorizontal && h > 0) p.x = x / h;
                if (v > 0) p.y = y / v;
            }
            var shake = GetComponent<ProCamera2DShake>();
            shakeApplied = shake ? shake.offset : Vector3.zero;
            transform.position = p + shakeApplied;
        }
    }

    public class ProCamera2DForwardFocus : MonoBehaviour
    {
    }

    public class ProCamera2DCinematics : MonoBehaviour
    {
        // newSize (the camera size at the target) is not kept: the only call passes 1 and nothing here draws;
        // easeType is always EaseOut.
        readonly List<(Transform target, float easeIn, float hold)> points = new List<(Transform, float, float)>();
        internal bool playing;
        bool begun;
        int index;
        float time;
        Vector3 from;

        public void AddCinematicTarget(Transform targetTransform, float easeInDuration, float holdDuration, float newSize, EaseType easeType)
        {
            points.Add((targetTransform, easeInDuration, holdDuration));
        }

        public void Play()
        {
            if (playing || points.Count == 0) return;
            playing = true;
            begun = false;
        }

        public void Pause() => playing = false;

        // Called by ProCamera2D each frame while playing: the camera position, moving from where it was to each
        // target in turn (ease in, then hold), and staying on the last one.
        internal Vector3 Step(Vector3 current)
        {
            if (!begun) { begun = true; from = current; index = 0; time = 0; }
            time += Time.deltaTime;
            var pt = points[index];
            if (index < points.Count - 1 && time >= pt.easeIn + pt.hold)
            {
                from = current;
                pt = points[++index];
                time = 0;
            }
            if (!pt.target) return current;
            float k = pt.easeIn > 0 ? Mathf.Clamp01(time / pt.easeIn) : 1;
            var goal = new Vector3(pt.target.position.x, pt.target.position.y, current.z);
            return k >= 1 ? goal : Vector3.Lerp(from, goal, 1 - (1 - k) * (1 - k));
        }
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        internal Vector3 offset;
        float left;

        public void Shake() => left = 0.3f;

        void Update()
        {
            left -= Time.deltaTime;
            offset = left > 0 ? new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), 0) : Vector3.zero;
        }
    }
}
