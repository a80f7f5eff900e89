/*
 * A menu item that logs a message and then calls Application.Quit, which has no effect when
 * running inside the Unity editor.
 */
using System;
using QFSW.QC;
using UnityEngine;

namespace JaldaTro
{
    [Serializable]
    public class ExitGameMenuItem : IMenuItem
    {
        public string name;

        public void Execute()
        {
            Debug.Log("Exiting Game");
            Application.Quit();
        }

        public string GetName() 
        {
            return name;
        }
    }
}
