/*
 * Config asset with no fields of its own, based on Odin's SerializedScriptableObject and created
 * from the asset menu.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Settlement/Work Station Config", fileName = "Settlement_Station_Config")]
	public class WorkStationConfigSO : SerializedScriptableObject
	{
	}
}
