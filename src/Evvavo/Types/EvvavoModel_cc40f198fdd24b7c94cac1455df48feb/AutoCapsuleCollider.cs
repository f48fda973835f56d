/*
 * Every frame, fits a capsule collider around the skeleton of the skinned meshes under a root
 * object. Bone positions are gathered in world space into an axis-aligned box. That box is then
 * mapped into the root's local space to set the capsule's center, height and radius. Toggle
 * switches both the per-frame fitting and the collider itself.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb
{
        public class AutoCapsuleCollider : MonoBehaviour
        {
                [SerializeField] GameObject Root;
                [SerializeField] CapsuleCollider Capsule;

                public bool IsTrigger
                {
                        get => Capsule.isTrigger;
                        set => Capsule.isTrigger = value;
                }

                /// <summary>
                /// Runs each frame, so the capsule follows animated bones, and the work grows with
                /// the bone count.
                /// </summary>
                void Update()
                {
                        var bounds = CalculateBounds(Root);
                        UpdateCollider(Capsule, bounds, Root);
                }

                public void Toggle(bool isActive)
                {
                        // Disabling the component stops Update, so the capsule keeps its last
                        // fitted size while it is off.
                        enabled = isActive;
                        Capsule.enabled = isActive;
                }

                private static Bounds CalculateBounds(GameObject gameObject)
                {
                        var bones = new List<Transform>();
                        if (!gameObject) return new Bounds();

                        foreach (var skinnedMeshRenderer in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
                        {
                                if (!skinnedMeshRenderer) continue;

                                var rootBone = skinnedMeshRenderer.rootBone;
                                if (!rootBone) continue;
                                // The root bone itself is excluded. Bones shared by several
                                // renderers are added once per renderer, which leaves the box
                                // unchanged.
                                var transforms = rootBone.GetComponentsInChildren<Transform>().Where(x => x != rootBone);
                                bones.AddRange(transforms);
                        }

                        var startBone = bones.FirstOrDefault();
                        // With no bones, or no Root, a default Bounds with zero center and zero
                        // size is returned.
                        if (!startBone) return new Bounds();

                        // Seeding the box from the first bone instead of the origin keeps the
                        // world origin out of the box.
                        var b = new Bounds(startBone.position, Vector3.zero);
                        foreach (var bone in bones)
                        {
                                if (!bone) continue;
                                b.Encapsulate(bone.position);
                        }


                        return b;
                }

                private static void UpdateCollider(CapsuleCollider capsule, Bounds bounds, GameObject gameObject)
                {
                        var localMin = gameObject.transform.InverseTransformPoint(bounds.min);
                        var localMax = gameObject.transform.InverseTransformPoint(bounds.max);

                        bounds.SetMinMax(localMin, localMax);

                        capsule.center = bounds.center;
                        // Height follows the Y size and radius the larger horizontal extent: a
                        // local box 0.6 wide, 1.8 tall and 1.0 deep gives height 1.8 and radius
                        // 0.5.
                        capsule.height = bounds.size.y;
                        capsule.radius = Mathf.Max(bounds.extents.x, bounds.extents.z);
                }
        }
}
