/*
 * Building config for a production workplace: a functioning-time pair that defaults to 8 and 18,
 * the order schemes it offers, and the profession of its settlers.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Production/Production Object Config", fileName = "Production_Object_Config")]
    public class ProductionObjectConfigSO : BuildingConfigSO
    {
        [SerializeField] private Vector2Int _functioningTime = new Vector2Int(8, 18);
        [SerializeField] private ProductionOrderSchemeSO[] _orderSchemes;
        [SerializeField] private SettlerProfessionDefinitionSO _settlersProfession;

        public Vector2Int FunctioningTime => _functioningTime;
        public ProductionOrderSchemeSO[] OrderSchemes => _orderSchemes;
        public SettlerProfessionDefinitionSO SettlersProfession => _settlersProfession;
    }
}
