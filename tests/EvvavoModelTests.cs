/*
 * Tests drive a networked animated model through its wrapper and check the clip time, the play
 * state, the events, the synced options and the colliders. Each test gets a fresh host model with
 * a client copy, and its three events are logged into one list. Run advances both objects in steps
 * of 0.25 s, so the expected times are counts of frames. Most tests set the options and the clip
 * first, run some frames, and then read the current clip's state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.Tests
{
        // Through the wrapper, on the model that the example builds and spawns on a host, with a copy on a client;
        // Walk is 1 s long, Wave 2 s, and a frame 0.25 s
        public class EvvavoModelTests
        {
                /// <summary>
                /// The host model that the wrapper controls, and the client copy that every engine
                /// frame also advances.
                /// </summary>
                private readonly GameObject _model, _copy;
                private readonly EvvavoModelWrapper _wrapper;
                /// <summary>
                /// Each raised event is logged as its kind and clip index, so a test can check both
                /// the order and the count of events.
                /// </summary>
                private readonly List<string> _events = new();

                /// <summary>
                /// The handlers are attached before any test step runs, so every event that a test
                /// causes is caught.
                /// </summary>
                public EvvavoModelTests()
                {
                        (_model, _copy) = ModelPrefab.SpawnOnHostAndClient();
                        _wrapper = new EvvavoModelWrapper(_model);
                        _wrapper.OnComplete += index => _events.Add($"ended {index}");
                        _wrapper.OnPaused += index => _events.Add($"paused {index}");
                        _wrapper.OnStopped += index => _events.Add($"stopped {index}");
                }

                private Animation Animation => _wrapper.EvvavoModel_ee6c6e9e.Animation;

                /// <summary>
                /// This reads the time of the state for the current clip, so it follows whichever
                /// clip is set at the time.
                /// </summary>
                private float Time => Animation[Animation.clip.name].time;

                /// <summary>
                /// Each frame is 0.25 s on both objects, so four frames cover all of Walk and eight
                /// cover all of Wave.
                /// </summary>
                private void Run(int frames)
                {
                        for (var i = 0; i < frames; i++) EngineFrame.Run(.25f, _model, _copy);
                }

                [Fact]
                public void PlaysAnimationByNumberFromItsStart()
                {
                        _wrapper.SetAnimationByIndex(1);
                        Run(2);
                        // Index 1 selects Wave, and two frames take it from 0 to 0.5 s.
                        Assert.Equal(("Wave", .5f, true), (Animation.clip.name, Time, Animation.isPlaying));
                        // The string "0" is taken as index 0. The assertion below expects Walk at
                        // 0.25 s after one frame, with the Wave state disabled.
                        _wrapper.SetAnimationByIndex("0");
                        Run(1);
                        Assert.Equal(("Walk", .25f, false), (Animation.clip.name, Time, Animation["Wave"].enabled));
                }

                [Fact]
                public void PausesResumesAndStopsWithOneEventEach()
                {
                        _wrapper.SetAnimationByIndex(0);
                        Run(1);
                        _wrapper.PauseAnimation();
                        // The second pause should raise no event, because the list at the end
                        // holds only one pause.
                        _wrapper.PauseAnimation();
                        // While paused, two frames leave the time at 0.25 s.
                        Run(2);
                        Assert.Equal((.25f, false), (Time, Animation.isPlaying));
                        _wrapper.PlayAnimation();
                        Run(1);
                        Assert.Equal(.5f, Time);
                        _wrapper.StopAnimation();
                        // The second stop should add no event. Stopping resets the time to 0, so
                        // the next play starts Walk again from its start.
                        _wrapper.StopAnimation();
                        Assert.Equal((0f, false), (Time, Animation.isPlaying));
                        _wrapper.PlayAnimation();
                        Run(1);
                        Assert.Equal(.25f, Time);
                        Assert.Equal(new[] { "paused 0", "stopped 0" }, _events);
                }

                [Fact]
                public void ReversePlaysFromTheEndAndPingPongTurnsThere()
                {
                        _wrapper.SetPlayTypeOption = EvvavoModel.AnimationPlayTypeOptions.Reverse;
                        _wrapper.SetAnimationByIndex(0);
                        Run(1);
                        // Reverse starts at the 1 s end of Walk, and one frame takes it back to
                        // 0.75 s.
                        Assert.Equal(.75f, Time);
                        _wrapper.SetPlayTypeOption = EvvavoModel.AnimationPlayTypeOptions.PingPong;
                        Run(1);
                        // Once PingPong is set, the time expects 0.75, then 1, then 0.75 again,
                        // which turns it around at the 1 s end.
                        Assert.Equal(1f, Time);
                        Run(1);
                        Assert.Equal(.75f, Time);
                }

                [Fact]
                public void LoopedRepeatsAndNotLoopedEndsOnce()
                {
                        _wrapper.SetAnimationByIndex(0);
                        // Five frames are 1.25 s, so the looped 1 s Walk wraps to 0.25 s and
                        // raises no end event.
                        Run(5);
                        Assert.Equal((.25f, true), (Time, Animation.isPlaying));
                        _wrapper.SetLoopOption = EvvavoModel.LoopOptions.NotLooped;
                        // Not looped, four more frames would reach 1.25 s, past the end, so the
                        // clip must stop at 0 and end exactly once.
                        Run(4);
                        Assert.Equal((0f, false), (Time, Animation.isPlaying));
                        Assert.Equal(new[] { "ended 0" }, _events);
                }

                [Fact]
                public void SpeedScalesPlaybackAndRefusesAWrongValue()
                {
                        var errors = new List<string>();
                        // Every log message is collected, and Assert.Single below requires that
                        // the bad value is the only one logged.
                        Application.logMessageReceived += (condition, stackTrace, type) => errors.Add(condition);
                        _wrapper.SetAnimationSpeed = 2;
                        _wrapper.SetAnimationSpeed = "fast";
                        _wrapper.SetAnimationByIndex(1);
                        Run(2);
                        // The "fast" value is refused, so the speed stays at 2. Two frames at
                        // double speed put Wave at 1 s.
                        Assert.Equal((2f, 1f), (_wrapper.SetAnimationSpeed, Time));
                        Assert.Contains("SetAnimationSpeed: 'fast'", Assert.Single(errors));
                }

                [Fact]
                public void OptionsSetOnTheHostReachTheClientsModelAndOneThatJoinsLater()
                {
                        _wrapper.SetPlayTypeOption = EvvavoModel.AnimationPlayTypeOptions.PingPong;
                        _wrapper.SetLoopOption = EvvavoModel.LoopOptions.NotLooped;
                        _wrapper.SetAnimationSpeed = 3;
                        // One frame runs before the late client joins, so the options are already
                        // set when it connects to the host's manager.
                        Run(1);
                        var late = new Unity.Netcode.NetworkManager();
                        late.StartClient(_model.GetComponent<NetworkEvvavoModel>().NetworkManager);
                        var lateCopy = ModelPrefab.Build("late client's copy");
                        lateCopy.GetComponent<Unity.Netcode.NetworkObject>().Spawn(late, 1);
                        foreach (var copy in new[] { _copy, lateCopy }.Select(x => x.GetComponent<EvvavoModel>()))
                                Assert.Equal((EvvavoModel.AnimationPlayTypeOptions.PingPong, EvvavoModel.LoopOptions.NotLooped, 3f),
                                        (copy.SetPlayTypeOption, copy.SetLoopOption, copy.SetAnimationSpeed));
                }

                [Fact]
                public void PausedHostModelStaysPaused()
                {
                        _wrapper.SetAnimationByIndex(1);
                        Run(2);
                        _wrapper.PauseAnimation();
                        Run(3);
                        Assert.Equal((.5f, false), (Time, Animation.isPlaying));
                }

                [Fact]
                public void CapsuleFitsTheBonesUntilToggledOff()
                {
                        // Below Hips (0, 1, 0): Spine (0, 1.5, 0), Head (0, 1.8, 0), LeftFoot (-0.2, 0, 0), RightHand
                        // (0.5, 1.4, 0.1): from (-0.2, 0, 0) to (0.5, 1.8, 0.1)
                        var capsule = _model.GetComponent<CapsuleCollider>();
                        var hand = _model.GetComponentsInChildren<Transform>().First(x => x.name == "RightHand");
                        Run(1);
                        // The center is the middle of the bounds, (0.15, 0.9, 0.05), and the
                        // height is 1.8. The radius is 0.35, half of the 0.7 width on x.
                        Assert.Equal((.15f, .9f, .05f, 1.8f, .35f), Rounded(capsule));
                        _wrapper.AutoCapsuleCollider_c3ac761e.Toggle(false);
                        hand.localPosition = new Vector3(2, 3, 0);
                        Run(1);
                        // Once toggled off, moving the hand to (2, 3, 0) leaves the capsule
                        // unchanged, and the collider is disabled.
                        Assert.Equal((.15f, .9f, .05f, 1.8f, .35f), Rounded(capsule));
                        Assert.False(capsule.enabled);
                }

                private static (float, float, float, float, float) Rounded(CapsuleCollider capsule) =>
                        (R(capsule.center.x), R(capsule.center.y), R(capsule.center.z), R(capsule.height), R(capsule.radius));

                /// <summary>
                /// Rounding to four places keeps float error from breaking the exact tuple
                /// comparisons.
                /// </summary>
                private static float R(float value) => (float)System.Math.Round(value, 4);

                [Fact]
                public void PlaceholderCollidersSetAllTriggersAndReadTheFirst()
                {
                        _wrapper.PlaceholderColliders_47b1ef13.IsTrigger = true;
                        Assert.True(_wrapper.PlaceholderColliders_47b1ef13.IsTrigger);
                        // In child order, the first collider stays non-trigger and the other two
                        // become triggers.
                        Assert.Equal(new[] { false, true, true }, _model.GetComponentsInChildren<Collider>().Select(x => x.isTrigger));
                        var none = new GameObject("no colliders").AddComponent<PlaceholderColliders>();
                        none.IsTrigger = false;
                        // With no colliders to set, setting false has no effect, and the getter is
                        // expected to return true.
                        Assert.True(none.IsTrigger);
                }
        }
}
