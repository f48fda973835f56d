/*
 * Lets a fixed set of colliders be switched between trigger and solid as one.
 */
using UnityEngine;

namespace Evvavo.Types.EvvavoModel_cc40f198fdd24b7c94cac1455df48feb
{
        public class PlaceholderColliders : MonoBehaviour
        {
                [SerializeField] private Collider[] Colliders;

                public bool IsTrigger
                {
                        get
                        {
                                // With no colliders the getter reports a trigger; otherwise the
                                // first collider stands for the whole set.
                                if (Colliders == null || Colliders.Length == 0) return true;
                                return Colliders[0].isTrigger;
                        }
                        set
                        {
                                // A null array makes the setter do nothing.
                                if(Colliders == null) return;
                                foreach (var cldr in Colliders) cldr.isTrigger = value;
                        }
                }
        }
}
