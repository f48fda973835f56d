/*
 * Plays the clips of the Animation found under the object one at a time, chosen by index, in
 * direct, reverse or ping-pong order, looped or once. SetAnimationByIndex picks a clip and starts
 * it, and Play, Pause and Stop change the state and raise events with the current index. Each
 * frame Update checks whether the state's time has crossed an end and turns, wraps or ends the
 * clip. It then sets the state's signed speed, which the engine applies after Update. _paused and
 * _returning carry the play state between these calls.
 */
using System.Collections.Generic;
using System.Linq;
using Evvavo.Public;
using UnityEngine;

namespace Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb
{
        public class EvvavoModel : EvvavoObject
        {
                public enum AnimationPlayTypeOptions { Direct, Reverse, PingPong }

                public enum LoopOptions { Looped, NotLooped }

                public delegate void AnimationEvent(int index);

                public event AnimationEvent OnComplete;
                public event AnimationEvent OnPaused;
                public event AnimationEvent OnStopped;

                public AnimationPlayTypeOptions SetPlayTypeOption { get; set; } = AnimationPlayTypeOptions.Direct;

                public LoopOptions SetLoopOption { get; set; } = LoopOptions.Looped;

                public float SetAnimationSpeed { get; set; } = 1;

                public Animation Animation { get; private set; }

                // Index to clip, from 0, in the order of the Animation component's clips
                public Dictionary<int, AnimationClip> Animations { get; private set; }

                private int _index;
                /// <summary>
                /// This flag tells PlayAnimation to resume rather than restart, and lets
                /// StopAnimation act on a clip that is not playing.
                /// </summary>
                private bool _paused;
                private bool _returning; // on PingPong's way back from the clip's end

                /// <summary>
                /// This throws if no state carries the clip's name.
                /// </summary>
                private AnimationState State => Animation[Animation.clip.name];

                private bool Backwards => SetPlayTypeOption == AnimationPlayTypeOptions.Reverse ||
                                          SetPlayTypeOption == AnimationPlayTypeOptions.PingPong && _returning;

                void Awake()
                {
                        Animation = GetComponentInChildren<Animation>(true);
                        // The states are taken in the Animation's order, so index 0 is the first
                        // clip added.
                        Animations = Animation.Cast<AnimationState>().Select((state, index) => (state.clip, index))
                                .ToDictionary(x => x.index, x => x.clip);
                }

                public void SetAnimationByIndex(int index)
                {
                        // An index outside 0 to count−1 throws here, before anything changes.
                        Animation.clip = Animations[index];
                        _index = index;
                        // Stopping first makes isPlaying false and clears the pause, so
                        // PlayAnimation starts the new clip from its start instead of returning
                        // early.
                        Animation.Stop();
                        _paused = false;
                        PlayAnimation();
                }

                // Resumes a paused clip, else plays the current clip from its start; a playing clip plays on
                public void PlayAnimation()
                {
                        if (Animation.isPlaying) return;
                        if (!_paused)
                        {
                                _returning = false;
                                // A backward run starts at the end, so Reverse Walk starts at 1.
                                State.time = Backwards ? Animation.clip.length : 0;
                        }
                        _paused = false;
                        Animation.Play();
                }

                public void PauseAnimation()
                {
                        if (!Animation.isPlaying) return;
                        // Disabling the state freezes its time without rewinding it, and isPlaying
                        // turns false.
                        State.enabled = false;
                        _paused = true;
                        OnPaused?.Invoke(_index);
                }

                public void StopAnimation()
                {
                        if (!Animation.isPlaying && !_paused) return;
                        Animation.Stop();
                        _paused = false;
                        OnStopped?.Invoke(_index);
                }

                /// <summary>
                /// The end is only seen on the frame after time reaches it, because the engine
                /// samples after Update. Reverse Walk at 0.25 s frames reaches 0 on frame 4 and
                /// completes on frame 5.
                /// </summary>
                void Update()
                {
                        if (!Animation.isPlaying) return;
                        var state = State;
                        var length = Animation.clip.length;
                        var pingPong = SetPlayTypeOption == AnimationPlayTypeOptions.PingPong;
                        if (!Backwards && state.time >= length)
                        {
                                // Overshoot carries over: a looped Direct Wave at 2.3 goes on from
                                // 0.3.
                                if (!pingPong) Complete(state, state.time - length);
                                else
                                {
                                        _returning = true;
                                        // The turn mirrors the overshoot, so 2.3 of length 2
                                        // becomes 1.7.
                                        state.time = 2 * length - state.time;
                                }
                        }
                        else if (Backwards && state.time <= 0)
                                Complete(state, pingPong ? -state.time : state.time + length);
                        // The speed is set after the checks, so a turn made here already applies
                        // in this frame's sampling.
                        state.speed = Backwards ? -SetAnimationSpeed : SetAnimationSpeed;
                }

                // One run of the clip is over: a looped clip goes on from the given time, else it ends
                private void Complete(AnimationState state, float time)
                {
                        // Clearing _returning sends PingPong forward again. A backward overshoot
                        // of −0.2 then goes on at 0.2, while Reverse Walk goes on at 0.8.
                        _returning = false;
                        if (SetLoopOption == LoopOptions.Looped)
                        {
                                state.time = time;
                                return;
                        }
                        Animation.Stop();
                        OnComplete?.Invoke(_index);
                }
        }
}
