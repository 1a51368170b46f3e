/*
 * Card slot with no behaviour beyond the CardSlot base.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MixyCreeps
{
    public class InventorySlot : CardSlot
    {
    }
}
