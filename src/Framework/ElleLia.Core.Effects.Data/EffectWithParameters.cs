/*
 * Immutable pairing of an effect definition asset with an untyped parameter object, both fixed at
 * construction.
 */
namespace ElleLia.Core.Effects.Data
{
    public class EffectWithParameters
    {
        public EffectDefinitionSO Definition { get; }
        public object Parameters { get; }

        public EffectWithParameters(EffectDefinitionSO p_definition, object p_parameters)
        {
            Definition = p_definition;
            Parameters = p_parameters;
        }
    }
}
