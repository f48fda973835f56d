// The host's part, and no more: builds the 3D model's GameObject as its prefab would, spawns it on a Netcode host with
// a copy on a client, constructs its wrapper as the Evvavo platform does, calls it as the platform's logic would,
// and runs frames as the Unity engine does.
using System;
using System.Linq;
using System.Reflection;
using Evvavo.Public;
using Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb;
using Unity.Netcode;
using UnityEngine;

// Builds a model and a client copy that share one NetworkObject id, then wraps the host's model
// and drives its animation and colliders through the wrapper. It runs frames of 0.25 s between
// calls and prints the clip's state, the root capsule and the copy's settings. The first half
// plays clip 1 in ping-pong, then pauses, resumes and stops it, then plays clip 0 once in reverse.
// The second half moves a bone and reads the capsule after each frame.
var (model, copy) = ModelPrefab.SpawnOnHostAndClient();
var wrapper = new EvvavoModelWrapper(model);
wrapper.OnComplete += index => Console.WriteLine($"event: animation {index} ended");
wrapper.OnPaused += index => Console.WriteLine($"event: animation {index} paused");
wrapper.OnStopped += index => Console.WriteLine($"event: animation {index} stopped");
var animation = wrapper.EvvavoModel_ee6c6e9e.Animation;
var copyModel = copy.GetComponent<EvvavoModel>();
var capsule = model.GetComponent<CapsuleCollider>();

wrapper.SetPlayTypeOption = EvvavoModel.AnimationPlayTypeOptions.PingPong;
// The loop option is given as the int 0, which equals LoopOptions.Looped as the enum's first
// member, and the speed is given as a string.
wrapper.SetLoopOption = 0;
wrapper.SetAnimationSpeed = "2";
wrapper.SetAnimationByIndex(1);
// Wave (length 2) starts at 0. Each frame's Update sets speed 2 before the clip moves on, so time
// goes 0.5, 1.0, 1.5.
Run(3, "play animation 1, PingPong, looped (0), speed \"2\"");
Console.WriteLine($"client's copy: {copyModel.SetPlayTypeOption}, {copyModel.SetLoopOption}, speed {copyModel.SetAnimationSpeed}");
// Frame 4 reaches 2.0. Frame 5 finds 2.0 ≥ 2, turns back with time 2·2 − 2 = 2 and speed −2, and
// samples to 1.5. Frame 6 gives 1.0.
Run(3, "on, to its end and back");
wrapper.PauseAnimation();
// A paused state does not advance, so time stays at 1.0. OnPaused gets index 1.
Run(2, "paused");
wrapper.PlayAnimation();
// The pause kept the way back, so the clip resumes backward from 1.0 to 0.5.
Run(1, "resumed");
wrapper.StopAnimation();
// Stop rewinds to 0 and raises OnStopped with index 1.
Run(1, "stopped");
wrapper.SetPlayTypeOption = EvvavoModel.AnimationPlayTypeOptions.Reverse;
wrapper.SetLoopOption = EvvavoModel.LoopOptions.NotLooped;
wrapper.SetAnimationSpeed = 1;
wrapper.SetAnimationByIndex(0);
// Walk (length 1) starts at its end, 1, and goes to 0.75, 0.5, 0.25 and 0. The fifth frame's
// Update finds 0 and, because the clip is not looped, stops it and raises OnComplete with index 0.
Run(5, "play animation 0, Reverse, not looped, speed 1");
Console.WriteLine($"client's copy: {copyModel.SetPlayTypeOption}, {copyModel.SetLoopOption}, speed {copyModel.SetAnimationSpeed}");
wrapper.SetAnimationSpeed = "fast";
// "fast" reads as no number, and the print shows what the speed holds afterwards.
Console.WriteLine($"speed after \"fast\": {wrapper.SetAnimationSpeed}");

Fit("capsule fitted to the bones");
// First throws if no transform has this name.
var hand = model.GetComponentsInChildren<Transform>().First(x => x.name == "RightHand");
// Hips sits at (0, 1, 0) under Body and the root at the origin, so this local point is (0.8, 1.4,
// 0.1) in world space.
hand.localPosition = new Vector3(.8f, .4f, .1f);
// One frame runs the scripts' FixedUpdate and Update before the capsule is read.
Run(1, "RightHand moved to (0.8, 1.4, 0.1)");
Fit("capsule fitted again");
wrapper.AutoCapsuleCollider_c3ac761e.Toggle(false);
// This is the prefab's own position for the hand.
hand.localPosition = new Vector3(.5f, .4f, .1f);
Run(1, "Toggle(false), RightHand moved back");
Fit("capsule no longer fitted");
wrapper.AutoCapsuleCollider_c3ac761e.IsTrigger = true;
wrapper.PlaceholderColliders_47b1ef13.IsTrigger = true;
Console.WriteLine($"IsTrigger: capsule {wrapper.AutoCapsuleCollider_c3ac761e.IsTrigger}, placeholders {wrapper.PlaceholderColliders_47b1ef13.IsTrigger}");
copy.GetComponent<NetworkObject>().Despawn();
model.GetComponent<NetworkObject>().Despawn();

void Run(int frames, string what)
{
        // Model and copy are both run, so the copy's scripts and animation also get every frame.
        for (var i = 0; i < frames; i++) EngineFrame.Run(.25f, model, copy);
        Console.WriteLine($"{what}, {frames} frame(s) of 0.25 s: {animation.clip.name} at {animation[animation.clip.name].time} s of {animation.clip.length}, isPlaying {animation.isPlaying}");
}

void Fit(string what) => Console.WriteLine($"{what}: center {capsule.center}, height {capsule.height}, radius {capsule.radius}, enabled {capsule.enabled}");

// The model's prefab, as Unity's loader builds it
public static class ModelPrefab
{
        /// <summary>
        /// Builds one model tree: a root, a Body holding the bones under Hips and an Animation with
        /// Walk (1 s) and Wave (2 s), Hitboxes with two placeholder capsules, and scripts on the
        /// root listed by a descriptor. The stub runs Awake inside AddComponent, so the Animation
        /// and its clips must exist before EvvavoModel is added, because its Awake looks them up.
        /// </summary>
        public static GameObject Build(string name)
        {
                var root = new GameObject(name);
                var body = Child("Body", root);
                var hips = Child("Hips", body, new Vector3(0, 1, 0));
                Child("Spine", hips, new Vector3(0, .5f, 0));
                Child("Head", hips, new Vector3(0, .8f, 0));
                Child("LeftFoot", hips, new Vector3(-.2f, -1, 0));
                Child("RightHand", hips, new Vector3(.5f, .4f, .1f));
                body.AddComponent<SkinnedMeshRenderer>().rootBone = hips.transform;
                var animation = body.AddComponent<Animation>();
                animation.clip = new AnimationClip { name = "Walk", length = 1 };
                // Walk is added before Wave, so they get indices 0 and 1. Each state is named
                // after its clip, which EvvavoModel needs to find the current state.
                animation.AddClip(animation.clip, "Walk");
                animation.AddClip(new AnimationClip { name = "Wave", length = 2 }, "Wave");
                var hitboxes = Child("Hitboxes", root);
                var placeholders = root.AddComponent<PlaceholderColliders>();
                Serialize(placeholders, "Colliders", new Collider[] { hitboxes.AddComponent<CapsuleCollider>(), hitboxes.AddComponent<CapsuleCollider>() });
                var capsule = root.AddComponent<CapsuleCollider>();
                var fitter = root.AddComponent<AutoCapsuleCollider>();
                Serialize(fitter, "Root", root);
                Serialize(fitter, "Capsule", capsule);
                root.AddComponent<EvvavoModel>();
                var descriptor = root.AddComponent<EvvavoObjectDescriptor>();
                // These entry names match the wrapper members that the example reaches.
                descriptor.Components.Add(new() { Name = "AutoCapsuleCollider_c3ac761e", Component = fitter });
                descriptor.Components.Add(new() { Name = "PlaceholderColliders_47b1ef13", Component = placeholders });
                descriptor.Components.Add(new() { Name = "EvvavoModelSync_0", Component = root.AddComponent<NetworkEvvavoModel>() });
                descriptor.Components.Add(new() { Name = "NetworkObject_0", Component = root.AddComponent<NetworkObject>() });
                return root;
        }

        // The model spawned on a host, and its copy spawned on a client of that host
        public static (GameObject model, GameObject copy) SpawnOnHostAndClient()
        {
                var host = new NetworkManager();
                var client = new NetworkManager();
                // The client joins before any spawn and the host spawns first. This lets the copy,
                // spawned with the same id 1, start with the host's NetworkVariable values and
                // receive the host's later sets.
                host.StartHost();
                client.StartClient(host);
                var model = Build("3D model");
                var copy = Build("3D model (client's copy)");
                model.GetComponent<NetworkObject>().Spawn(host, 1);
                copy.GetComponent<NetworkObject>().Spawn(client, 1);
                return (model, copy);
        }

        private static GameObject Child(string name, GameObject parent, Vector3 localPosition = default)
        {
                var child = new GameObject(name);
                child.transform.parent = parent.transform;
                child.transform.localPosition = localPosition;
                return child;
        }

        // Sets a [SerializeField] field as Unity's loader does
        private static void Serialize(Component component, string field, object value) => component.GetType()
                .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
}
