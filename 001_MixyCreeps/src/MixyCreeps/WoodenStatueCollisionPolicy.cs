/*
 * Adds nothing, so this creature gets the base collision handling unchanged.
 */
using UnityEngine;

namespace MixyCreeps {
    public class WoodenStatueCollisionPolicy : CreatureCollisionPolicy {
       
    }
}
