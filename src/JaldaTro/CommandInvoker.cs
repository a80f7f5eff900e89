/*
 * AddCommand collects ICommand objects from anywhere into a static queue created in Awake. Update
 * runs them in the order they were added until the queue is empty. Commands that are added while
 * this loop runs are executed in the same frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class CommandInvoker : MonoBehaviour
    {
        private static Queue<ICommand> commandBuffer;

        private void Awake()
        {
            commandBuffer = new Queue<ICommand>();
        }

        public static void AddCommand(ICommand command)
        {
            commandBuffer.Enqueue(command);
        }

        private void Update()
        {
            //Run all commands inside the Queue
            while (commandBuffer.Count > 0)
            {
                ICommand command = commandBuffer.Dequeue();
                command.Execute();
            }
        }
    }
}
