// Stand-in for GameCreator.Runtime.VisualScripting.Actions (Game Creator 2, Unity asset not available outside Unity).
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace GameCreator.Runtime.VisualScripting
{
    public class Actions : MonoBehaviour
    {
        [SerializeField] private List<Instruction> _instructions = new List<Instruction>();

        public List<Instruction> Instructions => _instructions;

        public async Task Run(Args p_args)
        {
            foreach (Instruction instruction in _instructions)
            {
                await instruction.Schedule(p_args);
            }
        }
    }
}
