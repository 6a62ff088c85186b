/*
 * Scene-level tax manager with its own config. It gets, sets or modifies the tax value, calculates
 * tax income, and collects, raising OnTaxCollected with an amount.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ITaxesSceneManager : ILogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        TaxesSceneConfigSO Config { get; }

        event Action<int> OnTaxCollected;

        void Collect();
        int GetTaxes();
        int CalculateTaxIncome();
        void SetTaxes(int p_value);
        void ModifyTaxes(int p_value);
    }
}
