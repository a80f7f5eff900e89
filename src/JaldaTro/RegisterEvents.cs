/*
 * Sends a character registration to every OnRegisterCharacter subscriber; with none, it does
 * nothing.
 */
using System;

namespace JaldaTro
{
    public class RegisterEvents
    {
        public static event Action<CharacterController> OnRegisterCharacter;

        public static void RegisterCharacter(CharacterController character)
        {
            if (OnRegisterCharacter != null)
                OnRegisterCharacter(character);
        }
    }
}
