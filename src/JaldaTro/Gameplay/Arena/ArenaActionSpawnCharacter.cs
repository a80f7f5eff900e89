namespace JaldaTro.Gameplay.Arena
{
    /// <summary>
    /// Round action that spawns quantity characters at the round's spawner-th spawn area: the fixed
    /// characterData, or a new random unit from characterRandom for each one.
    /// </summary>
    [System.Serializable]
    public class ArenaActionSpawnCharacter : IArenaAction
    {
        public CharacterData characterData;
        public CharacterRandom characterRandom;
        public int spawner;
        public int quantity = 1;

        public void Execute()
        {
            ArenaController.SpawnCharacter(characterData, characterRandom, spawner, quantity);
        }
    }
}
