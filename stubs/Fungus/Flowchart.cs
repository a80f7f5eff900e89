// Stand-in for Fungus.Flowchart: the blocks and variables on one GameObject; executes and stops blocks and
// substitutes {$variable} in text.
using System;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        public virtual string GetName()
        {
            return gameObject.name;
        }

        /// <summary>Host side (the editor's "add block"): adds a Block with that name on this object.</summary>
        public virtual Block AddBlock(string blockName)
        {
            var block = gameObject.AddComponent<Block>();
            block.BlockName = blockName;
            return block;
        }

        public virtual Block FindBlock(string blockName)
        {
            foreach (var block in GetComponents<Block>())
            {
                if (block.BlockName == blockName)
                {
                    return block;
                }
            }
            return null;
        }

        public virtual bool ExecuteBlock(string blockName)
        {
            var block = FindBlock(blockName);
            if (block == null)
            {
                Debug.LogError("Block " + blockName + " does not exist");
                return false;
            }
            return ExecuteBlock(block);
        }

        public virtual bool ExecuteBlock(Block block, int commandIndex = 0, Action onComplete = null)
        {
            // A null block throws here, unlike Fungus, which logs an error and returns false;
            // Fungus also refuses with false a block of another object or one already executing,
            // and this method makes neither check itself.
            return block.Execute(commandIndex, onComplete);
        }

        public virtual bool HasExecutingBlocks()
        {
            foreach (var block in GetComponents<Block>())
            {
                if (block.IsExecuting())
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void StopAllBlocks()
        {
            foreach (var block in GetComponents<Block>())
            {
                block.Stop();
            }
        }

        /// <summary>Host side (the editor's variable list): adds a variable component with that key.</summary>
        public virtual T AddVariable<T>(string key) where T : Variable
        {
            var variable = gameObject.AddComponent<T>();
            variable.Key = key;
            return variable;
        }

        public virtual T GetVariable<T>(string key) where T : Variable
        {
            foreach (var variable in GetComponents<T>())
            {
                if (variable.Key == key)
                {
                    return variable;
                }
            }
            return null;
        }

        public virtual void SetBooleanVariable(string key, bool value)
        {
            var variable = GetVariable<BooleanVariable>(key);
            if (variable == null)
            {
                Debug.LogWarning("Variable not found: " + key);
                return;
            }
            variable.Value = value;
        }

        public virtual bool GetBooleanVariable(string key)
        {
            var variable = GetVariable<BooleanVariable>(key);
            return variable != null && variable.Value;
        }

        /// <summary>Replaces each {$key} with the value of this flowchart's variable of that key.</summary>
        public virtual string SubstituteVariables(string input)
        {
            // Only this flowchart's own variable components are matched, unlike Fungus, which also
            // looks in public variables of other flowcharts and in the scene's substitution
            // handlers.
            foreach (var variable in GetComponents<Variable>())
            {
                input = input.Replace("{$" + variable.Key + "}", variable.ToString());
            }
            return input;
        }
    }
}
