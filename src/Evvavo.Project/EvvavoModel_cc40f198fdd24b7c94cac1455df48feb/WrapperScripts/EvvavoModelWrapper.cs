/*
 * Exposes one 3D model component to a logic editor as attributed properties, actions and events.
 * The constructor finds the model and its sibling components through the descriptor on the
 * GameObject. It subscribes to the model's three animation events and registers the model's enum
 * values under string keys. Each setter and the indexed action first validate and convert their
 * loosely typed input, and only then reach the model. Every call into the model runs through
 * DebugUtils try/catch helpers, which are given the descriptor's gameObject. Every member uses
 * fields that only the constructor sets, so a wrapper is usable only after its constructor has
 * completed.
 */
using System;
using System.Linq;
using Unity.Netcode;
using UnityEngine;
using Evvavo;
using Evvavo.Core.Behavior;
using Evvavo.Core.Logic;
using Evvavo.Data;
using Evvavo.Public;

namespace Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb
{
    /// <summary>
    /// Holds references to the model and its companion components and relays their API, so callers
    /// work with plain object values instead of the concrete types.
    /// </summary>
    public class EvvavoModelWrapper : Wrapper
    {
        public readonly Evvavo.Public.EvvavoObjectDescriptor EvvavoObjectDescriptor;
        /// <summary>
        /// Set from the first EvvavoObject found among the descriptor's children, inactive ones
        /// included; the explicit cast requires that component to actually be an EvvavoModel.
        /// </summary>
        public readonly Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.EvvavoModel EvvavoModel_ee6c6e9e;
        /// <summary>
        /// These four are looked up by entry name in the descriptor's Components list; with no
        /// matching entry the ?. yields null and the field stays null.
        /// </summary>
        public readonly Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.AutoCapsuleCollider AutoCapsuleCollider_c3ac761e;
        public readonly Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.PlaceholderColliders PlaceholderColliders_47b1ef13;
        public readonly Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.NetworkEvvavoModel EvvavoModelSync_0;
        public readonly Unity.Netcode.NetworkObject NetworkObject_0;
        

        /// <summary>
        /// The descriptor must sit on gameObject itself, because every later lookup and every
        /// DebugUtils call goes through it.
        /// </summary>
        public EvvavoModelWrapper(UnityEngine.GameObject gameObject) : base(gameObject)
        {
            EvvavoObjectDescriptor = gameObject.GetComponent<Evvavo.Public.EvvavoObjectDescriptor>();
            EvvavoModel_ee6c6e9e = (EvvavoModel) EvvavoObjectDescriptor.GetComponentInChildren<Evvavo.Public.EvvavoObject>(true);
            // FirstOrDefault takes the earliest entry when two share a name, so the order of the
            // descriptor's list decides which component is bound.
            AutoCapsuleCollider_c3ac761e = (AutoCapsuleCollider) EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "AutoCapsuleCollider_c3ac761e")?.Component;
            PlaceholderColliders_47b1ef13 = (PlaceholderColliders) EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "PlaceholderColliders_47b1ef13")?.Component;
            EvvavoModelSync_0 = (NetworkEvvavoModel) EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "EvvavoModelSync_0")?.Component;
            NetworkObject_0 = (Unity.Netcode.NetworkObject) EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "NetworkObject_0")?.Component;
            
            // These forward the model's events to the wrapper's own events below; each constructed
            // wrapper adds its own handlers, so two wrappers over one model both receive every
            // event.
            EvvavoModel_ee6c6e9e.OnComplete += OnCompleteInvoke;
            EvvavoModel_ee6c6e9e.OnPaused += OnPausedInvoke;
            EvvavoModel_ee6c6e9e.OnStopped += OnStoppedInvoke;

            // Keys are the full enum type path plus the member name, each mapped to the matching
            // enum value; the five entries are set again on every construction.
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.EvvavoModel.AnimationPlayTypeOptions.Direct", EvvavoModel.AnimationPlayTypeOptions.Direct);
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.EvvavoModel.AnimationPlayTypeOptions.Reverse", EvvavoModel.AnimationPlayTypeOptions.Reverse);
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.EvvavoModel.AnimationPlayTypeOptions.PingPong", EvvavoModel.AnimationPlayTypeOptions.PingPong);
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.EvvavoModel.LoopOptions.Looped", EvvavoModel.LoopOptions.Looped);
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb.EvvavoModel.LoopOptions.NotLooped", EvvavoModel.LoopOptions.NotLooped);
        }

        /// <summary>
        /// Reads return the model's current play type boxed as object. Writes accept any value that
        /// can be converted to AnimationPlayTypeOptions.
        /// </summary>
        [SourceTypeContainer(typeof(EvvavoModel.AnimationPlayTypeOptions))]
        [IgnoreLogicEditorGetter]
        [Variable("animation playback to", null, null, null, null, null, null, "調整動畫播放選項", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션 재생방식", null, null, null, null, null, null, "воспроизведение анимации", null, null, null, null, null, null, null, null, null, null, null)]
        public object SetPlayTypeOption
        {
                get
                {
                return DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetPlayTypeOption, EvvavoObjectDescriptor.gameObject);
                }
                set
                {
                    // Declared dynamic so that ValidateAndConvert can fill it by ref with a value
                    // of whatever target type it is given.
                    dynamic __converted_value = null;
                    // On failed conversion the error is logged and the method returns, so the
                    // model keeps its previous option.
                    if (!Validation.ValidateAndConvert(value, typeof(EvvavoModel.AnimationPlayTypeOptions), ref __converted_value))
                        {
                            UnityEngine.Debug.LogError(TypeValidationUtils.GetSetterValidateError(this, value, "SetPlayTypeOption"));
                            return;
                        }

                        // The dynamic assignment is bound at run time; any exception it raises is
                        // handled by the helper instead of reaching the caller.
                        DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetPlayTypeOption = __converted_value, EvvavoObjectDescriptor.gameObject);
                }
        }
        
        /// <summary>
        /// Same validate-then-assign pattern as the play type property, targeting LoopOptions.
        /// Unlike the other two properties it carries no IgnoreLogicEditorGetter attribute.
        /// </summary>
        [SourceTypeContainer(typeof(EvvavoModel.LoopOptions))]
        [Variable("animation playback to", null, null, null, null, null, null, "調整動畫播放選項", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션 재생방식", null, null, null, null, null, null, "воспроизведение анимации", null, null, null, null, null, null, null, null, null, null, null)]
        public object SetLoopOption
        {
                get
                {
                return DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetLoopOption, EvvavoObjectDescriptor.gameObject);
                }
                set
                {
                    dynamic __converted_value = null;
                    if (!Validation.ValidateAndConvert(value, typeof(EvvavoModel.LoopOptions), ref __converted_value))
                        {
                            UnityEngine.Debug.LogError(TypeValidationUtils.GetSetterValidateError(this, value, "SetLoopOption"));
                            return;
                        }

                        DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetLoopOption = __converted_value, EvvavoObjectDescriptor.gameObject);
                }
        }
        
        /// <summary>
        /// Values convertible to float pass validation, for example an int 2 would arrive at the
        /// model as a float speed, provided ValidateAndConvert accepts that conversion.
        /// </summary>
        [SourceTypeContainer(typeof(float))]
        [IgnoreLogicEditorGetter]
        [Variable("animation playback speed", null, null, null, null, null, null, "動畫播放速度", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션 재생 속도", null, null, null, null, null, null, "скорость воспроизведения анимации", null, null, null, null, null, null, null, null, null, null, null)]
        public object SetAnimationSpeed
        {
                get
                {
                return DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetAnimationSpeed, EvvavoObjectDescriptor.gameObject);
                }
                set
                {
                    dynamic __converted_value = null;
                    // An input that fails conversion to float never reaches the model; only the
                    // logged error records it.
                    if (!Validation.ValidateAndConvert(value, typeof(float), ref __converted_value))
                        {
                            UnityEngine.Debug.LogError(TypeValidationUtils.GetSetterValidateError(this, value, "SetAnimationSpeed"));
                            return;
                        }

                        DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetAnimationSpeed = __converted_value, EvvavoObjectDescriptor.gameObject);
                }
        }
        
        /// <summary>
        /// Passes the index to the model without any range check here, so any bounds handling
        /// belongs to the model.
        /// </summary>
        [Action("play animation №", null, null, null, null, null, null, "播放動畫 №", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션 재생 번호", null, null, null, null, null, null, "запустить анимацию №", null, null, null, null, null, null, null, null, null, null, null)]
        public void SetAnimationByIndex([SourceTypeContainer(typeof(int))]object index)
            {
                dynamic __converted_index = null;
                if (!Validation.ValidateAndConvert(index, typeof(int), ref __converted_index))
                {
                    // The trailing 0 is the position of the offending argument in the error text,
                    // since index is this method's first and only parameter.
                    UnityEngine.Debug.LogError(TypeValidationUtils.GetMethodValidateError(this, index, nameof(SetAnimationByIndex), 0));
                    return;
                }

                // The (int) cast unboxes the dynamic result, which ValidateAndConvert produced as
                // an int.
                DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.SetAnimationByIndex((int) __converted_index), EvvavoObjectDescriptor.gameObject);
            }

        
        /// <summary>
        /// The three parameterless actions share the "AnimationPlayOptions" group and need no
        /// validation; each only forwards its call through the try/catch helper.
        /// </summary>
        [Action("play current animation playback", null, null, null, null, null, null, "播放目前動畫", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "현재 애니메이션 재생", null, null, null, null, null, null, "воспроизвести текущую анимацию", null, null, null, null, null, null, null, null, null, null, null)]
        [ActionGroup("AnimationPlayOptions")]
        public void PlayAnimation()
        {
            DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.PlayAnimation(), EvvavoObjectDescriptor.gameObject);
        }
        
        [Action("pause current animation playback", null, null, null, null, null, null, "暫停目前動畫", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "현재 애니메이션 재생 일시 중지", null, null, null, null, null, null, "приостановить текущую анимацию", null, null, null, null, null, null, null, null, null, null, null)]
        [ActionGroup("AnimationPlayOptions")]
        public void PauseAnimation()
        {
            DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.PauseAnimation(), EvvavoObjectDescriptor.gameObject);
        }
        
        [Action("stop current animation playback", null, null, null, null, null, null, "停止目前動畫", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "현재 애니메이션 재생 중지", null, null, null, null, null, null, "остановить текущую анимацию", null, null, null, null, null, null, null, null, null, null, null)]
        [ActionGroup("AnimationPlayOptions")]
        public void StopAnimation()
        {
            DebugUtils.ExecuteActionWithTryCatch(() => EvvavoModel_ee6c6e9e.StopAnimation(), EvvavoObjectDescriptor.gameObject);
        }
        
        /// <summary>
        /// Raised when the model reports a finished animation; the int argument is the index the
        /// model passes along.
        /// </summary>
        [LogicEvent("animation ended", null, null, null, null, null, null, "動畫結束", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션이 종료되었을 때", null, null, null, null, null, null, "анимация завершена", null, null, null, null, null, null, null, null, null, null, null)]
        [EventCustomSender("3D model", null, null, null, null, null, null, "3D 模型", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "3D 모델", null, null, null, null, null, null, "3D модель", null, null, null, null, null, null, null, null, null, null, null)]
        public event EvvavoModel.AnimationEvent OnComplete;

        /// <summary>
        /// Public handler wired in the constructor. The null-conditional call makes it a no-op
        /// while nothing is subscribed to OnComplete.
        /// </summary>
        public void OnCompleteInvoke(int index)
        {
            OnComplete?.Invoke(index);
        }
        
        /// <summary>
        /// Shares the "OnPauseOrStopped" event group with OnStopped, while OnComplete stays outside
        /// that group.
        /// </summary>
        [LogicEvent("animation paused", null, null, null, null, null, null, "動畫暫停", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션이 일시 정지되었을 때", null, null, null, null, null, null, "анимация приостановлена", null, null, null, null, null, null, null, null, null, null, null)]
        [EventCustomSender("3D model", null, null, null, null, null, null, "3D 模型", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "3D 모델", null, null, null, null, null, null, "3D модель", null, null, null, null, null, null, null, null, null, null, null)]
        [EventGroup("OnPauseOrStopped")]
        public event EvvavoModel.AnimationEvent OnPaused;

        /// <summary>
        /// Relays the model's pause notification with its index unchanged; nothing happens when no
        /// one is subscribed.
        /// </summary>
        public void OnPausedInvoke(int index)
        {
            OnPaused?.Invoke(index);
        }
        
        /// <summary>
        /// Second member of the "OnPauseOrStopped" group, raised from the model's OnStopped event.
        /// </summary>
        [LogicEvent("animation stopped", null, null, null, null, null, null, "動畫停止", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "애니메이션이 정지되었을 때", null, null, null, null, null, null, "анимация остановлена", null, null, null, null, null, null, null, null, null, null, null)]
        [EventCustomSender("3D model", null, null, null, null, null, null, "3D 模型", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, "3D 모델", null, null, null, null, null, null, "3D модель", null, null, null, null, null, null, null, null, null, null, null)]
        [EventGroup("OnPauseOrStopped")]
        public event EvvavoModel.AnimationEvent OnStopped;

        /// <summary>
        /// Relays the model's stop notification with its index unchanged, mirroring the other two
        /// relays.
        /// </summary>
        public void OnStoppedInvoke(int index)
        {
            OnStopped?.Invoke(index);
        }
    }
}
