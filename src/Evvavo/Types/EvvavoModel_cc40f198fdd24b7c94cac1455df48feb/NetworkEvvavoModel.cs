/*
 * Mirrors an EvvavoModel's animation settings and playback across the network. The server polls
 * its model in FixedUpdate and copies the play type, loop option and speed into network variables.
 * Clients apply incoming values back to their own model. Playback goes out as client RPCs: starts
 * are found by polling the Animation's playing state, while pauses and stops come from the model's
 * events. OnNetworkSpawn and OnNetworkDespawn must pair up, since each adds or removes the
 * handlers for its own side.
 */
using System.Linq;
using Unity.Netcode;
using UnityEngine;

namespace Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb
{
        public class NetworkEvvavoModel : NetworkBehaviour
        {
                /// <summary>
                /// Written only by the server, and its initial value is replaced at spawn with the
                /// model's setting.
                /// </summary>
                public NetworkVariable<EvvavoModel.AnimationPlayTypeOptions>
                        SetPlayTypeOption = new(EvvavoModel.AnimationPlayTypeOptions.Direct);

                public NetworkVariable<EvvavoModel.LoopOptions>
                        SetLoopOption = new(EvvavoModel.LoopOptions.Looped);

                public NetworkVariable<float>
                        SetAnimationSpeed = new(.0f);

                /// <summary>
                /// Looked up once at spawn, and every other method assumes an EvvavoModel sits on
                /// the same GameObject.
                /// </summary>
                private EvvavoModel _targetBehaviour;

                /// <summary>
                /// Last playing state seen by the server, so that only a change in playback sends
                /// an RPC.
                /// </summary>
                private bool _isPlaying;
                /// <summary>
                /// Clip last announced by index, used to tell a resume apart from a switch to
                /// another clip.
                /// </summary>
                private AnimationClip _currentAnimationClip;

                public override void OnNetworkSpawn()
                {
                        _targetBehaviour = GetComponent<EvvavoModel>();
                        if (IsServer)
                        {
                                SetPlayTypeOption.Value = _targetBehaviour.SetPlayTypeOption;
                                SetLoopOption.Value = _targetBehaviour.SetLoopOption;
                                SetAnimationSpeed.Value = _targetBehaviour.SetAnimationSpeed;
                                _targetBehaviour.OnStopped += OnStopped;
                                _targetBehaviour.OnPaused += OnPaused;
                        }
                        else
                        {
                                // Clients take the current synced values first, because
                                // OnValueChanged only reports later changes.
                                _targetBehaviour.SetPlayTypeOption = SetPlayTypeOption.Value;
                                _targetBehaviour.SetLoopOption = SetLoopOption.Value;
                                _targetBehaviour.SetAnimationSpeed = SetAnimationSpeed.Value;
                                SetPlayTypeOption.OnValueChanged += OnSetPlayTypeOptionChanged;
                                SetLoopOption.OnValueChanged += OnSetLoopOptionChanged;
                                SetAnimationSpeed.OnValueChanged += OnSetAnimationSpeedChanged;
                        }
                }

                /// <summary>
                /// The index from the event is not forwarded, so clients pause whatever they are
                /// playing.
                /// </summary>
                private void OnPaused(int index)
                {
                        PauseClientRpc();
                }

                private void OnStopped(int index)
                {
                        StopClientRpc();
                }

                private void OnSetPlayTypeOptionChanged(EvvavoModel.AnimationPlayTypeOptions oldValue,
                        EvvavoModel.AnimationPlayTypeOptions newValue) => _targetBehaviour.SetPlayTypeOption = newValue;

                private void OnSetLoopOptionChanged(EvvavoModel.LoopOptions oldValue, EvvavoModel.LoopOptions newValue) =>
                        _targetBehaviour.SetLoopOption = newValue;

                private void OnSetAnimationSpeedChanged(float oldValue, float newValue) =>
                        _targetBehaviour.SetAnimationSpeed = newValue;

                private void FixedUpdate()
                {
                        // Only the server pushes state, while clients only react to variable
                        // changes and RPCs.
                        if (!IsServer) return;
                        if (SetPlayTypeOption.Value != _targetBehaviour.SetPlayTypeOption)
                                SetPlayTypeOption.Value = _targetBehaviour.SetPlayTypeOption;
                        if (SetLoopOption.Value != _targetBehaviour.SetLoopOption)
                                SetLoopOption.Value = _targetBehaviour.SetLoopOption;
                        // Speed is compared with a tolerance so tiny float differences are not
                        // resent: 1.0 against 1.0005 is left alone, but 1.0 against 1.01 is sent.
                        if (Mathf.Abs(SetAnimationSpeed.Value - _targetBehaviour.SetAnimationSpeed) > 0.001f)
                                SetAnimationSpeed.Value = _targetBehaviour.SetAnimationSpeed;

                        // Only a change of playing state is acted on. Going from playing to not
                        // playing just records the new state, since pause and stop arrive through
                        // the model's events.
                        if (_isPlaying != _targetBehaviour.Animation.isPlaying)
                        {
                                _isPlaying = _targetBehaviour.Animation.isPlaying;
                                // The same clip as the last announced one means a resume, so no
                                // index needs to be sent.
                                if (_isPlaying && _targetBehaviour.Animation.clip == _currentAnimationClip)
                                        PlayClientRpc();
                                else if (_isPlaying)
                                {
                                        _currentAnimationClip = _targetBehaviour.Animation.clip;
                                        // Finds the key whose clip matches the one now playing and
                                        // sends it, so clients select the same clip.
                                        var key = _targetBehaviour.Animations.Where(animation =>
                                                animation.Value == _currentAnimationClip).First().Key;
                                        PlayClientRpc(key);
                                }
                        }
                }

                [ClientRpc]
                private void PlayClientRpc()
                {
                        // Skips the call when networking is shut down or not yet listening.
                        if (NetworkManager == null || !NetworkManager.IsListening) return;
                        _targetBehaviour.PlayAnimation();
                }

                [ClientRpc]
                private void PlayClientRpc(int index)
                {
                        if (NetworkManager == null || !NetworkManager.IsListening) return;
                        _targetBehaviour.SetAnimationByIndex(index);
                }

                [ClientRpc]
                private void PauseClientRpc()
                {
                        if (NetworkManager == null || !NetworkManager.IsListening) return;
                        _targetBehaviour.PauseAnimation();
                }

                [ClientRpc]
                private void StopClientRpc()
                {
                        if (NetworkManager == null || !NetworkManager.IsListening) return;
                        _targetBehaviour.StopAnimation();
                }

                /// <summary>
                /// Removes exactly the handlers that spawn added for this side.
                /// </summary>
                public override void OnNetworkDespawn()
                {
                        if (IsServer)
                        {
                                _targetBehaviour.OnStopped -= OnStopped;
                                _targetBehaviour.OnPaused -= OnPaused;
                        }
                        else
                        {
                                SetPlayTypeOption.OnValueChanged -= OnSetPlayTypeOptionChanged;
                                SetLoopOption.OnValueChanged -= OnSetLoopOptionChanged;
                                SetAnimationSpeed.OnValueChanged -= OnSetAnimationSpeedChanged;
                        }
                }
        }
}
