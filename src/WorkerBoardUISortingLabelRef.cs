/*
 * Inspector references for a worker-board sorting header: its button, arrow transform, attribute
 * icon, and the WorkerSortingType this header stands for.
 */
using ElleLia.VF.Settlement.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkerBoardUISortingLabelRef : MonoBehaviour
    {
        [SerializeField] private Button _button;

        [SerializeField] private Transform _arrow;

        [SerializeField] private WorkerSortingType _sorting;

        [SerializeField] private Image _attributeIcon;

        public Button Button => _button;

        public Transform Arrow => _arrow;

        public WorkerSortingType Sorting => _sorting;

        public Image AttributeIcon => _attributeIcon;
    }
}
