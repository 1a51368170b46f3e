/*
 * A card slot that adds nothing to the CardSlot base behaviour.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class BuyButtonHack : CardSlot
    {
    }
}
