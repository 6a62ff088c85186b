/*
 * Declares a MonoBehaviour component that defines no fields or methods of its own.
 */
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Editor
{
    public class ClothOnBodyEditorPreview : MonoBehaviour
    {
    }
}
